/*
 * RequestReview always returns false and does nothing else.
 */
namespace Pelnerix.MobileNativeUtils.iOS
{
    public class NativeReview
    {
        public static bool RequestReview()
        {
            return false;
        }
    }
}
