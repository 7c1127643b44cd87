/*
 * View bound to UserModel; its Show override does nothing with the model.
 */
using Zaltanix.Frameworks.MVC;

namespace zaltanix.corebase.user
{
    public class UserView : View<UserModel>
    {
        protected override void Show(UserModel model)
        { }
    }
}
