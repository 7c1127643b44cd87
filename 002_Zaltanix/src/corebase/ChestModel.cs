/*
 * Pairs a chest's saved state with its template. Both stay null until Init supplies them, and only
 * Init can set them.
 */
namespace zaltanix.corebase
{
    public class ChestModel
    {
        public ChestModel()
        {
        }

        public ChestDynamicModel data { get; private set; }

        public ChestStaticModel template { get; private set; }

        public void Init(ChestDynamicModel newData, ChestStaticModel newTemplate)
        {
            data = newData;
            template = newTemplate;
        }
    }
}
