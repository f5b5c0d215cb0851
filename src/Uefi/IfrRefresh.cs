using System;

namespace Uefi
{
    /// <summary>
    /// Asks the browser to refresh the enclosing question every RefreshInterval seconds.
    /// </summary>
    public class IfrRefresh : EfiIfr
    {
        public IfrRefresh(EFI_IFR_REFRESH refresh) : base(refresh.Header)
        {
            RefreshInterval = refresh.RefreshInterval;
        }

        public byte RefreshInterval { get; internal set; }
    }

    /// <summary>
    /// Refreshes the enclosing form or question when the event group is signalled.
    /// </summary>
    public class IfrRefreshId : EfiIfr
    {
        public IfrRefreshId(EFI_IFR_REFRESH_ID refreshId) : base(refreshId.Header)
        {
            RefreshEventGroupId = refreshId.RefreshEventGroupId;
        }

        public Guid RefreshEventGroupId { get; internal set; }
    }
}
