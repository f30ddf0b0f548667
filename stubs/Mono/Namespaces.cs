// Stand-in for the Mono class library that Unity ships: src/ imports System.Runtime.Remoting.Messaging, which .NET no longer has, and takes no member from it; one marker type makes the import resolve.
namespace System.Runtime.Remoting.Messaging { public static class MessagingNamespace { } }
