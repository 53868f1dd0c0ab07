// Stand-in for the MSHTML COM interop assembly (Microsoft.mshtml, shipped with Visual Studio/Office, served by no NuGet feed):
// only the event-object interface wInAppPurchase names. It is the real COM interface (IID of IHTMLEventObj); no member is called.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj
    {
    }
}
