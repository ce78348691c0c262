namespace Ellemex.DeviceManagerLibrary
{
}
