// UIPooledParticle.cs
// A particle effect of the UI, taken from the WidgetPool and given back to it once played.
public class UIPooledParticle : PooledParticle
{
	protected override GameObjectPool pool => WidgetPool.instance;
}
