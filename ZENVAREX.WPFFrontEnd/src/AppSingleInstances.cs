/*
 * Holds the UI-controls configurator that several flows share. MainFlow copies its reference
 * during building, and Configure forwards the configuration value to it; building and
 * initialization do nothing here.
 */
namespace ZENVAREX.WPFFrontEnd
{
  public class AppSingleInstances
  {
    private ZENVAREX.BackEnd.UIConfigurators.ConfigureUIControls _ConfigureUIControls;
    public ZENVAREX.BackEnd.UIConfigurators.ConfigureUIControls ConfigureUIControlsInstance
    {
      get => _ConfigureUIControls;
      set => _ConfigureUIControls = value;
    }

    public void BuildInstances(AppBuilder appBuilder)
    {
    }

    public void Configure(object value)
    {
      ConfigureUIControlsInstance.Configure(value);
    }

    public void Initialize(object value)
    {
    }

  }
}
