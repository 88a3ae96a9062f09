/*
 * Declares a callback signature that receives a sender object and a CBL argument.
 */
namespace A
{
    delegate void SecondNotificationHandler(object sender, CBL e);
}
