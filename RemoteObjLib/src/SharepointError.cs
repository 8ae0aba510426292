/*
 * Status codes where OK is 0 and the rest take implicit values 1 to 5 by declaration order, so
 * inserting a member shifts every later value.
 */
namespace RemoteObjLib
{
    public enum SharepointError
    {
        OK = 0,
        NOT_FOUND,                      // 1
        REMOTE_UNAVAILABLE,             // 2
        LOGIN_FAILED,                   // 3
        UNKNOWN_ERROR,                  // 4
        CANCELED                       // 5
    };
}
