/*
 * Assembles the application's object graph in four phases. BuildApp creates backend objects, wires
 * events between them, passes a configuration argument and then passes an initialization argument.
 * Each phase fans out to the shared single instances, the main flow and the settings flow, in that
 * order.
 */
using ZENVAREX.BackEnd.UIConfigurators;


namespace ZENVAREX.WPFFrontEnd
{
  public class AppBuilder
  {
    private AppSingleInstances _SingleInstances;
    public AppSingleInstances SingleInstances
    {
      get => _SingleInstances;
      set => _SingleInstances = value;
    }

    private MainFlow _MainFlowInstance;
    public MainFlow MainFlowInstance
    {
      get => _MainFlowInstance;
      set => _MainFlowInstance = value;
    }

    private SettingsFlow _SettingsFlowInstance;
    public SettingsFlow SettingsFlowInstance
    {
      get => _SettingsFlowInstance;
      set => _SettingsFlowInstance = value;
    }

    public AppBuilder()
    {
      SingleInstances = new AppSingleInstances();
      MainFlowInstance = new MainFlow();
      SettingsFlowInstance = new SettingsFlow();
    }

    /// <summary>
    /// The phase order matters: BuildFlows in the child flows dereferences objects that only their
    /// BuildInstances creates, so wiring must come after building.
    /// </summary>
    public void BuildApp(object configureArg, object initializeArg)
    {
      BuildInstances();
      BuildFlows();
      Configure(configureArg);
      Initialize(initializeArg);
    }

    public void BuildInstances()
    {
      // SingleInstances goes first because MainFlow.BuildInstances copies its
      // ConfigureUIControlsInstance reference.
      SingleInstances.BuildInstances(this);
      MainFlowInstance.BuildInstances(this);
      SettingsFlowInstance.BuildInstances(this);
    }

    public void BuildFlows()
    {
      MainFlowInstance.BuildFlows();
      SettingsFlowInstance.BuildFlows();
    }

    public void Configure(object value)
    {
      SingleInstances.Configure(value);
      MainFlowInstance.Configure(value);
      SettingsFlowInstance.Configure(value);
    }

    public void Initialize(object value)
    {
      SingleInstances.Initialize(value);
      MainFlowInstance.Initialize(value);
      SettingsFlowInstance.Initialize(value);
    }
  }
}
