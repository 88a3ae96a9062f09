namespace A
{
}
