/*
 * Declares a callback signature that receives a sender object and an ABL argument.
 */
namespace A
{
    delegate void FirstNotificationHandler(object sender, ABL e);
}
