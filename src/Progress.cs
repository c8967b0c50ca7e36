/*
 * Callback signature shared by the copy, download and extract progress events.
 */
namespace Updater
{
    public delegate void Progress(object sender, string sMessage, int nPercent);
}
