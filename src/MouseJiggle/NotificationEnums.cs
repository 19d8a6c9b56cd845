/*
 * Names notification screen positions and notification kinds, each pinned to a fixed integer
 * value.
 */
namespace MouseJiggle
{
    public enum NotificationPosition
    {
        Right = 0,
        Left = 1,
        Middle = 2
    }

    public enum NotificationType
    {
        Success = 0,
        Warning = 1,
        Error = 2,
        Info = 3,
        Custom = 4
    }
}
