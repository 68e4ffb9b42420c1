/*
 * Declares a single platform hook, CloseApp, taking and returning nothing.
 */
namespace RENROLIN.Views
{
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
