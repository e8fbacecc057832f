#!/bin/bash
# Run by the /i and /x switches, through osascript with administrator rights: trusts the root
# certificate and imports the exchange certificate (with its key, for the web service) that the
# host has just written to /tmp, both into the System keychain.
security add-trusted-cert -d -r trustRoot -k /Library/Keychains/System.keychain /tmp/dymolocal.cer
security import /tmp/DYMOService.pfx -k /Library/Keychains/System.keychain -P LabelWriter -A
