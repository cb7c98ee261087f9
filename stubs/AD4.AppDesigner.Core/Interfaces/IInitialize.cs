// Stand-in for the AD4 application designer's AD4.AppDesigner.Core.Interfaces.IInitialize
// (not served by any registry): a component that is initialized with the UI controls.
namespace AD4.AppDesigner.Core.Interfaces
{
    public interface IInitialize
    {
        void Initialize(object args);
    }
}
