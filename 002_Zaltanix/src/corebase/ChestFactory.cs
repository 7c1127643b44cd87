/*
 * Lets Zenject create ChestModel instances through its container.
 */
namespace zaltanix.corebase
{
    using Zenject;

    public class ChestFactory: Factory<ChestModel>
    {
	}
}
