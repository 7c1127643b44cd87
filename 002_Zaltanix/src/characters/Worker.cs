/*
 * Pairs a character id with a production boost factor, both stored unchanged from the constructor.
 */
namespace zaltanix.characters
{
    public class Worker
    {
        public string character_id;
        public double production_boost_factor;

        public Worker(string id, double production_boost)
        {
            this.character_id = id;
            this.production_boost_factor = production_boost;
        }
    }
}
