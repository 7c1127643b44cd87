/*
 * Chest template data: id, gacha reference, opening time, icon and display name.
 */
namespace zaltanix.corebase
{
  public class ChestStaticModel
  {
    public string id;
    public string gacha;
    public int time_to_open;
    public string icon;
    public string name;
  }
}
