using EnhancedUI.EnhancedScroller;

namespace zaltanix.idlecats
{
    // The research that hires the crops' managers (UNLOCK_MANAGER): a larger research cell of its own kind.
    public class ManagerResearchCellView : ResearchCellView, IEnhancedScrollerCellView
    {
        public new string cellIdentifier
        {
            get { return "MANAGER_RESEARCH"; }
            set { }
        }
    }
}
