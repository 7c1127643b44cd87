/*
 * Contract for a downloader engine with start and stop steps that fetches text with retries and a
 * seconds value.
 */
using System;

namespace zaltanix.coreserver.downloader
{
    public interface IGenericDownloader
    {
        void InitEngine();

        void StopEngine();

        void DownloadText(string url, int retries, float seconds, Action<string> onOk, Action<int> onFail);
    }
}
