/*
 * View model for a form that configures a printer's Wi-Fi connection, either for a network the
 * user enters by hand or for one picked from a scan result. Each security, EAP or IP choice
 * re-raises the matching Is…Relevant flags and rebuilds dependent lists, such as ciphers and phase
 * 2 methods, so the view can show or hide fields. IPv4 values are read and written straight
 * through the shared NetworkConfiguration passed in, not kept locally. ConnectToNetwork turns the
 * selections into a WiFiSetup and hands it, with that configuration and any certificate paths, to
 * IWiFiConfiguration. Validation errors for SSID and the IPv4 fields are kept in a per-property
 * dictionary and reported through INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;

[Storyboard("ConfigureNetworkInfo", "ConfigureNetworkInfo")]
public class ConfigureNetworkInfoViewModel : BaseViewModelWithServices, INotifyDataErrorInfo
{
    private string _ssid = string.Empty;
    private string _preSharedKey = string.Empty;
    private string _password = string.Empty;
    private string _identity = string.Empty;
    private string _caCertificatePath = string.Empty;
    private string _userCertificatePath = string.Empty;
    private string _userCertificateKeyPath = string.Empty;

    /// <summary>
    /// Shared with the caller: the IPv4 properties and the IpType setter write into this object,
    /// and ConnectToNetwork sends it to the printer.
    /// </summary>
    private readonly NetworkConfiguration _networkConfiguration;
    private bool _isNewNetwork;

    private PhysicalAddress _physicalAddress;

    public bool IsNewNetwork
    {
        get => _isNewNetwork;
        // Updating SSID relevance here matters because GetSecurityTypes and UpdateIsSsidRelevant
        // both read _isNewNetwork.
        set
        {
            _isNewNetwork = value;
            OnPropertyChanged();
            UpdateIsSsidRelevant();
        }
    }

    public string SSID
    {
        get => _ssid;
        set
        {
            _ssid = value;
            // Validate runs before the change notification, so the error state is already current
            // when the binding re-reads SSID.
            Validate();
            OnPropertyChanged();
        }
    }

    public PhysicalAddress BSSID
    {
        get => _physicalAddress;
        set
        {
            _physicalAddress = value;
            OnPropertyChanged();
        }
    }

    public string PreSharedKey
    {
        get => _preSharedKey;
        set
        {
            _preSharedKey = value;
            OnPropertyChanged();
        }
    }

    private readonly Lazy<IEnumerable<EapMode>> _eapModes;

    public IEnumerable<EapMode> EapModes => _eapModes.Value;

    private EapMode _eapMode;

    public EapMode EapMode
    {
        get => _eapMode;
        // A new EAP mode rebuilds the phase 2 list and selects its first entry, so a stale phase 2
        // choice is never kept across modes.
        set
        {
            _eapMode = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsPhase2AuthenticationRelevant));
            OnPropertyChanged(nameof(IsCaCertificateRelevant));
            OnPropertyChanged(nameof(IsUserCertificateRelevant));
            OnPropertyChanged(nameof(IsPasswordRelevant));
            UpdatePhase2Authentication();
        }
    }

    private IEnumerable<Cipher> _ciphers;

    public IEnumerable<Cipher> Ciphers
    {
        get => _ciphers;
        set
        {
            _ciphers = value;
            OnPropertyChanged();
        }
    }

    private Cipher _cipher;

    public Cipher Cipher
    {
        get => _cipher;
        set
        {
            _cipher = value;
            OnPropertyChanged();
        }
    }

    private IEnumerable<Phase2Authentication> _phase2Authentications;

    public IEnumerable<Phase2Authentication> Phase2Authentications
    {
        get => _phase2Authentications;
        set
        {
            _phase2Authentications = value;
            OnPropertyChanged();
        }
    }

    private Phase2Authentication _phase2Authentication;

    public Phase2Authentication Phase2Authentication
    {
        get => _phase2Authentication;
        // Password relevance depends on the phase 2 method, so it is re-raised along with this
        // property.
        set
        {
            _phase2Authentication = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsPasswordRelevant));
        }
    }

    public string Password
    {
        get => _password;
        set
        {
            _password = value;
            OnPropertyChanged();
        }
    }

    public string Identity
    {
        get => _identity;
        set
        {
            _identity = value;
            OnPropertyChanged();
        }
    }

    private readonly Lazy<IEnumerable<SecurityType>> _securityTypes;

    public IEnumerable<SecurityType> SecurityTypes => _securityTypes.Value;

    private SecurityType _securityType;

    public SecurityType SecurityType
    {
        get => _securityType;
        // The change runs through WPS, PSK, EAP, SSID and IP relevance, then rebuilds the cipher
        // list for enterprise modes via UpdateCiphers.
        set
        {
            _securityType = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsPreSharedKeyRelevant));
            OnPropertyChanged(nameof(IsWpsRelevant));
            OnPropertyChanged(nameof(IsEapModeRelevant));
            UpdateIsSsidRelevant();
            OnPropertyChanged(nameof(IsIpTypeRelevant));
            OnPropertyChanged(nameof(IsStaticIpRelevant));
            UpdateCiphers();
        }
    }

    private EDetailsEncryptionType _encryptionType;

    /// <summary>
    /// Built again from Enum.GetValues on each read, so the list always holds every
    /// EDetailsEncryptionType value.
    /// </summary>
    public IEnumerable<EDetailsEncryptionType> EncryptionTypes =>
        Enum.GetValues(typeof(EDetailsEncryptionType)).OfType<EDetailsEncryptionType>();

    public EDetailsEncryptionType EncryptionType
    {
        get => _encryptionType;
        set
        {
            _encryptionType = value;
            OnPropertyChanged();
        }
    }

    public string CaCertificatePath
    {
        get => _caCertificatePath;
        set
        {
            _caCertificatePath = value;
            OnPropertyChanged();
        }
    }

    public string UserCertificatePath
    {
        get => _userCertificatePath;
        set
        {
            _userCertificatePath = value;
            OnPropertyChanged();
        }
    }

    public string UserCertificateKeyPath
    {
        get => _userCertificateKeyPath;
        set
        {
            _userCertificateKeyPath = value;
            OnPropertyChanged();
        }
    }

    private readonly Lazy<IEnumerable<IpType>> _ipTypes;

    public IEnumerable<IpType> IpTypes => _ipTypes.Value;

    private IpType _ipType;

    public IpType IpType
    {
        get => _ipType;
        // The equality guard skips the write to the shared configuration and the notifications
        // when the value is unchanged.
        set
        {
            if (_ipType == value)
            {
                return;
            }

            _ipType = value;
            // Mirrors the choice into IPv4DHCPEnabled: Dynamic sets it true, Static sets it false.
            UpdateNetworkConfiguration();
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsStaticIpRelevant));
        }
    }

    /// <summary>
    /// Delegates to the shared configuration; setting null adds a validation error under this
    /// property's name.
    /// </summary>
    public IPAddress? IPv4Address
    {
        get => _networkConfiguration.IPv4Address;
        set
        {
            _networkConfiguration.IPv4Address = value;
            Validate();
            OnPropertyChanged();
        }
    }

    public IPAddress? IPv4SubnetMask
    {
        get => _networkConfiguration.IPv4SubnetMask;
        set
        {
            _networkConfiguration.IPv4SubnetMask = value;
            Validate();
            OnPropertyChanged();
        }
    }

    public IPAddress? IPv4DefaultGateway
    {
        get => _networkConfiguration.IPv4DefaultGateway;
        set
        {
            _networkConfiguration.IPv4DefaultGateway = value;
            Validate();
            OnPropertyChanged();
        }
    }

    private bool _isSsidRelevant;

    public bool IsSsidRelevant
    {
        get => _isSsidRelevant;
        set
        {
            // The early return keeps Validate and ErrorsChanged from firing when relevance is
            // recomputed to the same value.
            if (_isSsidRelevant == value)
            {
                return;
            }

            _isSsidRelevant = value;
            // Validate receives "IsSsidRelevant" and then re-validates SSID or clears its error,
            // so a hidden SSID field carries no error.
            Validate();
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// WPS needs no SSID, IP settings or credentials; ConnectToNetwork sends it through
    /// ConnectByWps instead.
    /// </summary>
    public bool IsWpsRelevant => _securityType == SecurityType.Wps;

    public bool IsPreSharedKeyRelevant => _securityType is SecurityType.WpaPsk
        or SecurityType.Wpa2Psk or SecurityType.Wpa3Psk;

    public bool IsEapModeRelevant => _securityType is SecurityType.WpaEnterprise
        or SecurityType.Wpa2Enterprise or SecurityType.Wpa3Enterprise;
    
    public bool IsIpTypeRelevant => _securityType != SecurityType.Wps;
    /// <summary>
    /// Static IP fields show only when IP settings apply at all, i.e. not for WPS, and the static
    /// mode is chosen.
    /// </summary>
    public bool IsStaticIpRelevant => IsIpTypeRelevant
        && IpType == IpType.Static;

    public bool IsPhase2AuthenticationRelevant => EapMode is EapMode.PEAP or EapMode.TTLS;
    public bool IsCaCertificateRelevant => EapMode is EapMode.TLS;
    public bool IsUserCertificateRelevant => EapMode is EapMode.TLS;
    public bool IsIdentityRelevant => true;
    /// <summary>
    /// The pattern binds as IsPhase2AuthenticationRelevant &amp;&amp; (Phase2Authentication is
    /// MsChapV2 or Md5); for example PEAP with MsChapV2 gives true, TLS gives false.
    /// </summary>
    public bool IsPasswordRelevant => IsPhase2AuthenticationRelevant &&
        Phase2Authentication is Phase2Authentication.MsChapV2 or Phase2Authentication.Md5;

    /// <summary>
    /// Hand-entered network: WPS is offered, and the SSID must be typed unless it is not relevant.
    /// </summary>
    public ConfigureNetworkInfoViewModel(NetworkConfiguration networkConfiguration) : this(networkConfiguration, true)
    {
        // With AES as the starting encryption type, a PSK network set up here maps to CCMP_AES in
        // GetEncryptionTypeFromDetails.
        EncryptionType = EDetailsEncryptionType.AES;
        // Assigning through the setter runs Validate, so an empty SSID is flagged as soon as the
        // form opens when SSID is relevant.
        SSID = string.Empty;
    }

    public ConfigureNetworkInfoViewModel(NetworkConfiguration networkConfiguration, WiFiAvailableNetworkDetails details)
        : this(networkConfiguration, false)
    {
        _networkConfiguration = networkConfiguration;

        SSID = details.SSID;
        BSSID = details.BSSID;
        // Setting SecurityType here runs UpdateCiphers, which reads EncryptionType while it still
        // holds its default; the cipher is therefore set again from the scan result just below,
        // when the cipher list allows it.
        SecurityType = ConvertAuthenticationMode(details.AuthenticationMode);
        // Only a cipher that the scan type maps to and that the current cipher list contains
        // replaces the one UpdateCiphers picked; for Open or WEP, TryConvertCipher returns false
        // and the choice stays.
        if (TryConvertCipher(details.EncryptionType, out var cipher) && Ciphers.Contains(cipher))
        {
            Cipher = cipher;
        }

        // Stored last; PSK modes read it later in GetEncryptionTypeFromDetails, and setting it
        // does not re-run UpdateCiphers.
        EncryptionType = details.EncryptionType;
    }

    private ConfigureNetworkInfoViewModel(NetworkConfiguration networkConfiguration, bool isNewNetwork)
    {
        // Set first so that later steps which read _isNewNetwork, such as the lazy security type
        // list, see the final value.
        IsNewNetwork = isNewNetwork;

        _securityTypes = new Lazy<IEnumerable<SecurityType>>(GetSecurityTypes);
        _ipTypes = new Lazy<IEnumerable<IpType>>(EnumHelper.Values<IpType>);
        _eapModes = new Lazy<IEnumerable<EapMode>>(EnumHelper.Values<EapMode>);
        Ciphers = EnumHelper.Values<Cipher>();
        // Fills the phase 2 list for the current EAP mode before the view binds to it.
        UpdatePhase2Authentication();

        _networkConfiguration = networkConfiguration;
        // A null configuration or a DHCP flag that is not true both yield Static.
        IpType = _networkConfiguration?.IPv4DHCPEnabled == true ? IpType.Dynamic : IpType.Static;
    }

    public async Task<bool> ConnectToNetwork(IWiFiConfiguration wifi)
    {
        // WPS skips building a setup and leaves the network configuration untouched.
        if (SecurityType == SecurityType.Wps)
        {
            return await wifi.ConnectByWps(null);
        }
        
        // Built before the configuration is changed, so a setup that throws leaves the shared
        // configuration as it was.
        var setup = ConvertToSetup();

        if (!_networkConfiguration.NetworkEnabled)
        {
            _networkConfiguration.NetworkEnabled = true;
        }
        // StatefulDHCPOnly is replaced by Stateless; any other addressing mode is kept as is.
        if (_networkConfiguration.IPAddressingMode == EIPAddressingMode.StatefulDHCPOnly)
        {
            _networkConfiguration.IPAddressingMode = EIPAddressingMode.Stateless;
        }

        // Certificate paths are sent only for enterprise modes with TLS; in every other case null
        // is passed, whatever the path fields hold.
        var pathCaCertificate = IsEapModeRelevant && IsCaCertificateRelevant ? CaCertificatePath : null;
        var pathUserCertificate = IsEapModeRelevant && IsUserCertificateRelevant ? UserCertificatePath: null;
        var pathUserCertificateKey = IsEapModeRelevant && IsUserCertificateRelevant ? UserCertificateKeyPath : null;

        return await wifi.ConnectToWiFiNetwork(setup, _networkConfiguration,
            pathCaCertificate, pathUserCertificate, pathUserCertificateKey);
    }

    private IEnumerable<SecurityType> GetSecurityTypes()
    {
        // WPS is offered only for a new network. ToList fixes the result on first read through the
        // Lazy, so a later change to IsNewNetwork does not change the list.
        return EnumHelper.EnumerateValues<SecurityType>()
            .Where(x => _isNewNetwork || x != SecurityType.Wps)
            .ToList();
    }

    private void UpdateIsSsidRelevant()
    {
        // SSID entry matters only for a hand-entered, non-WPS network; a scanned network already
        // carries SSID and BSSID.
        IsSsidRelevant = _isNewNetwork && _securityType != SecurityType.Wps;
    }

    private void UpdatePhase2Authentication()
    {
        // ToList runs the iterator at once, so an unhandled EAP mode throws here and not later in
        // the view.
        Phase2Authentications = GetPhase2Authentication().ToList();
        // TLS gives an empty list, so the selection becomes the enum's default value.
        Phase2Authentication = Phase2Authentications.FirstOrDefault();
    }

    /// <summary>
    /// Yields the phase 2 methods valid for the current EAP mode: PEAP allows MsChapV2, TTLS allows
    /// MsChapV2 and Md5, TLS allows none.
    /// </summary>
    private IEnumerable<Phase2Authentication> GetPhase2Authentication()
    {
        switch (EapMode)
        {
            case EapMode.PEAP:
                yield return Phase2Authentication.MsChapV2;
                yield break;
            case EapMode.TLS:
                yield break;
            case EapMode.TTLS:
                yield return Phase2Authentication.MsChapV2;
                yield return Phase2Authentication.Md5;
                yield break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Dereferences the shared configuration, so it must not be null once IpType actually changes.
    /// </summary>
    private void UpdateNetworkConfiguration()
    {
        switch (_ipType)
        {
            case IpType.Dynamic:
                _networkConfiguration.IPv4DHCPEnabled = true;
                break;
            case IpType.Static:
                _networkConfiguration.IPv4DHCPEnabled = false;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(_ipType), _ipType, null);
        }
    }

    /// <summary>
    /// Returns false for Open and WEP, which have no cipher to map; the out value is then still set
    /// to CCMP_AES but callers ignore it.
    /// </summary>
    private static bool TryConvertCipher(EDetailsEncryptionType encryptionType, out Cipher cipher)
    {
        switch (encryptionType)
        {
            case EDetailsEncryptionType.WEP_TKIP:
                cipher = Cipher.CCMP_TKIP;
                return true;
            case EDetailsEncryptionType.AES:
                cipher = Cipher.CCMP_AES;
                return true;
            case EDetailsEncryptionType.Open:
            case EDetailsEncryptionType.WEP:
                cipher = Cipher.CCMP_AES;
                return false;
            default:
                throw new ArgumentOutOfRangeException(nameof(encryptionType), encryptionType, null);
        }
    }

    private void UpdateCiphers()
    {
        // Only enterprise modes narrow the list; for other security types Ciphers keeps whatever
        // list it held before.
        switch (SecurityType)
        {
            case SecurityType.WpaEnterprise:
                // WPA Enterprise excludes CCMP_TKIP and CCMP_AES.
                Ciphers = EnumHelper.EnumerateValues<Cipher>()
                    .Where(x => x != Cipher.CCMP_TKIP)
                    .Where(x => x != Cipher.CCMP_AES)
                    .ToList();
                break;
            case SecurityType.Wpa2Enterprise:
                Ciphers = EnumHelper.EnumerateValues<Cipher>()
                    .Where(x => x != Cipher.CCMP_TKIP)
                    .ToList();
                break;
            case SecurityType.Wpa3Enterprise:
                // WPA3 Enterprise excludes CCMP_TKIP and TKIP; for example, EncryptionType
                // WEP_TKIP maps to CCMP_TKIP, which is not listed, so the first remaining cipher
                // is chosen below.
                Ciphers = EnumHelper.EnumerateValues<Cipher>()
                    .Where(x => x != Cipher.CCMP_TKIP)
                    .Where(x => x != Cipher.TKIP)
                    .ToList();
                break;
        }

        // First try the cipher matching the stored encryption type, then fall back to the first
        // listed cipher if that one is not allowed.
        if (TryConvertCipher(EncryptionType, out var cipher))
        {
            Cipher = cipher;
        }
        if (!Ciphers.Contains(Cipher))
        {
            // An empty list leaves Cipher at the enum default.
            Cipher = Ciphers.FirstOrDefault();
        }
    }

    private EEncryptionType GetEncryptionTypeFromCipher()
    {
        // Used only for enterprise modes; CCMP_TKIP, which every enterprise list built by
        // UpdateCiphers excludes, and any other value throw ArgumentOutOfRangeException.
        switch (Cipher)
        {
            case Cipher.CCMP_AES:
                return EEncryptionType.CCMP_AES;
            case Cipher.TKIP:
                return EEncryptionType.TKIP;
            case Cipher.CCMP_TKIP:
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private EEncryptionType GetEncryptionTypeFromDetails()
    {
        // Used for PSK modes, where the encryption comes from the stored scan value (AES for a
        // hand-entered network) and not from the cipher selection.
        switch (EncryptionType)
        {
            case EDetailsEncryptionType.Open:
                return EEncryptionType.Open;
            case EDetailsEncryptionType.WEP:
                return EEncryptionType.WEP;
            case EDetailsEncryptionType.WEP_TKIP:
                return EEncryptionType.TKIP;
            case EDetailsEncryptionType.AES:
                return EEncryptionType.CCMP_AES;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    private EEncryptionType GetEncryptionType()
    {
        // WPS reaches the default and throws, but ConnectToNetwork returns for WPS before building
        // a setup.
        switch (SecurityType)
        {
            case SecurityType.Open:
                return EEncryptionType.Open;
            case SecurityType.WpaPsk:
            case SecurityType.Wpa2Psk:
            case SecurityType.Wpa3Psk:
                return GetEncryptionTypeFromDetails();
            case SecurityType.WpaEnterprise:
            case SecurityType.Wpa2Enterprise:
            case SecurityType.Wpa3Enterprise:
                return GetEncryptionTypeFromCipher();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private WiFiSetup ConvertToSetup()
    {
        var setup = new WiFiSetup
        {
            SSID = SSID,
            BSSID = BSSID,
            EncryptionType = GetEncryptionType()
        };
        // PSK modes send the pre-shared key as the password; Open and PSK use Plugin as the 802.1X
        // method, and enterprise modes derive it from the EAP and phase 2 choices.
        switch (SecurityType)
        {
            case SecurityType.Open:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.Open;
                setup.Method8021X = Method8021X.Plugin;
                break;
            case SecurityType.WpaPsk:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA_PSK;
                setup.Password = PreSharedKey;
                setup.Method8021X = Method8021X.Plugin;
                break;
            case SecurityType.Wpa2Psk:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA2_PSK;
                setup.Password = PreSharedKey;
                setup.Method8021X = Method8021X.Plugin;
                break;
            case SecurityType.Wpa3Psk:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA3_PSK;
                setup.Password = PreSharedKey;
                setup.Method8021X = Method8021X.Plugin;
                break;
            case SecurityType.WpaEnterprise:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA_802_1x;
                setup.Method8021X = GetMethod8021X();
                // Must run after Method8021X is set, because the credentials chosen depend on it.
                FillCredentials(setup);
                break;
            case SecurityType.Wpa2Enterprise:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA2_802_1x;
                setup.Method8021X = GetMethod8021X();
                FillCredentials(setup);
                break;
            case SecurityType.Wpa3Enterprise:
                setup.AuthenticationMode = EAuthenticationModeSetupCommand.WPA3_802_1x;
                setup.Method8021X = GetMethod8021X();
                FillCredentials(setup);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return setup;
    }

    private void FillCredentials(WiFiSetup setup)
    {
        // TLS sends only Identity as the user name; the TTLS and PEAP methods also send Password;
        // Plugin sends neither.
        switch (setup.Method8021X)
        {
            case Method8021X.EAP_TLS:
                setup.UserName = Identity;
                break;
            case Method8021X.EAP_TTLS_CHAPv2:
                setup.UserName = Identity;
                setup.Password = Password;
                break;
            case Method8021X.EAP_TTLS_MD5:
                setup.UserName = Identity;
                setup.Password = Password;
                break;
            case Method8021X.PEAP_MSCHAPv2:
                setup.UserName = Identity;
                setup.Password = Password;
                break;
            case Method8021X.Plugin:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private Method8021X GetMethod8021X()
    {
        // Any EAP and phase 2 pair without a matching method, such as PEAP with no phase 2
        // selected, falls back to Plugin.
        switch (EapMode)
        {
            case EapMode.TLS:
                return Method8021X.EAP_TLS;
            case EapMode.PEAP:
                if (Phase2Authentication == Phase2Authentication.MsChapV2)
                {
                    return Method8021X.PEAP_MSCHAPv2;
                }
                break;
            case EapMode.TTLS:
                if (Phase2Authentication == Phase2Authentication.MsChapV2)
                {
                    return Method8021X.EAP_TTLS_CHAPv2;
                }
                if (Phase2Authentication == Phase2Authentication.Md5)
                {
                    return Method8021X.EAP_TTLS_MD5;
                }
                break;
        }

        return Method8021X.Plugin;
    }

    private static SecurityType ConvertAuthenticationMode(EDetailsAuthenticationModeScanResult authenticationMode)
    {
        // Maps scan-result authentication modes to form security types; the scan enum has no WPS
        // case here, and any value not listed throws.
        switch (authenticationMode)
        {
            case EDetailsAuthenticationModeScanResult.Open:
                return SecurityType.Open;
            case EDetailsAuthenticationModeScanResult.WPA_802_1x:
                return SecurityType.WpaEnterprise;
            case EDetailsAuthenticationModeScanResult.WPA_PSK:
                return SecurityType.WpaPsk;
            case EDetailsAuthenticationModeScanResult.WPA2_802_1x:
                return SecurityType.Wpa2Enterprise;
            case EDetailsAuthenticationModeScanResult.WPA2_PSK:
                return SecurityType.Wpa2Psk;
            case EDetailsAuthenticationModeScanResult.WPA3_PSK:
                return SecurityType.Wpa3Psk;
            case EDetailsAuthenticationModeScanResult.WPA3_802_1x:
                return SecurityType.Wpa3Enterprise;
            default:
                throw new ArgumentOutOfRangeException(nameof(authenticationMode), authenticationMode, null);
        }
    }

    #region INotifyDataErrorInfo

    /// <summary>
    /// Keys exist only for properties with at least one error; ClearErrors removes the whole key,
    /// so HasErrors is true exactly when some key is present.
    /// </summary>
    private readonly Dictionary<string, List<string>> _errorsByPropertyName =
        new Dictionary<string, List<string>>();

    public IEnumerable GetErrors(string propertyName)
    {
        // Returns null, not an empty list, for properties without errors; otherwise it returns the
        // stored list itself.
        if (!_errorsByPropertyName.ContainsKey(propertyName))
        {
            return null;
        }

        return _errorsByPropertyName[propertyName];
    }

    public bool HasErrors => _errorsByPropertyName.Any();

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    private void AddError(string propertyName, string error)
    {
        // Errors are empty strings, so a property holds at most one; a duplicate is ignored and
        // raises no event.
        if (!_errorsByPropertyName.ContainsKey(propertyName))
        {
            _errorsByPropertyName[propertyName] = new List<string>();
        }

        if (!_errorsByPropertyName[propertyName].Contains(error))
        {
            _errorsByPropertyName[propertyName].Add(error);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }

    private void ClearErrors(string propertyName)
    {
        // No event is raised when there was nothing to clear.
        if (!_errorsByPropertyName.ContainsKey(propertyName))
        {
            return;
        }

        _errorsByPropertyName.Remove(propertyName);
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }

    /// <summary>
    /// CallerMemberName gives the calling setter's name, so each setter validates only its own
    /// property.
    /// </summary>
    private void Validate([CallerMemberName] string? propertyName = null)
    {
        if (string.IsNullOrEmpty(propertyName))
        {
            return;
        }
        
        // Clearing first and re-adding means a fixed value drops its error, and ErrorsChanged
        // fires only when errors were present or get added.
        ClearErrors(propertyName);
        switch (propertyName)
        {
            case nameof(IPv4Address) when IPv4Address == null:
            case nameof(IPv4DefaultGateway) when IPv4DefaultGateway == null:
            case nameof(IPv4SubnetMask) when IPv4SubnetMask == null:
                AddError(propertyName, string.Empty);
                break;
            // Example: a new network with no BSSID and SSID "" gets an error; a scanned network
            // with a BSSID does not.
            case nameof(SSID) when IsSsidRelevant && BSSID == null && string.IsNullOrEmpty(SSID):
                AddError(propertyName, string.Empty);
                break;
            case nameof(IsSsidRelevant):
                if (IsSsidRelevant) Validate(nameof(SSID));
                else ClearErrors(nameof(SSID));
                break;
        }
    }

    #endregion
}
