// WidgetPool.cs
// Pool of the UI's widgets and effects, made from named prefabs as the GameObjectPool's objects are.
public class WidgetPool : GameObjectPool
{
	public new static WidgetPool instance { get; private set; }

	protected override void Awake()
	{
		instance = this;
	}
}
