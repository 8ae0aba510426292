// Stand-in for office.dll's _IMsoDispObj, the base interface of Office's automation objects. 014
// (and 017) carry their own NoPIA copies of COMAddIn/COMAddIns, which derive from it; nothing calls
// its members, so none are declared. Partial, so that another host's file may extend it.
namespace Microsoft.Office.Core
{
    public partial interface _IMsoDispObj
    {
    }
}
