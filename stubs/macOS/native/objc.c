/* Stand-in for the Objective-C runtime's message send (see README.md): this host has no
   Objective-C objects, so a message answers with its receiver, which the managed wrapper made
   from it stands for. */
void *objc_msgSend (void *receiver, void *selector)
{
	(void) selector;
	return receiver;
}
