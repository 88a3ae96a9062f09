/*
 * Declares an event-handler delegate taking a sender and UYJ arguments.
 */
namespace A
{

    internal delegate void ItemEventHandler(object sender, UYJ e);

}
