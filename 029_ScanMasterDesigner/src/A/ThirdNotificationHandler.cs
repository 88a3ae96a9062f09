/*
 * Declares a callback signature that receives a sender object and a YAL argument.
 */
namespace A
{
    delegate void ThirdNotificationHandler(object sender, YAL e);
}
