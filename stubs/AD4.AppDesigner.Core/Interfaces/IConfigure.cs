// Stand-in for the AD4 application designer's AD4.AppDesigner.Core.Interfaces.IConfigure
// (not served by any registry): a component that is configured with its options.
namespace AD4.AppDesigner.Core.Interfaces
{
    public interface IConfigure
    {
        void Configure(object arg);
    }
}
