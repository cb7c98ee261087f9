/*
 * Groups the six history sub-flows with a few history parts of its own, and forwards each setup
 * phase to every sub-flow in the same fixed order. The constructor creates the sub-flows, so they
 * exist before BuildInstances runs. BuildInstances then builds their parts, this class's drag
 * handler and column width controller, and takes the shared ConfigureUIControls from
 * appBuilder.SingleInstances. BuildFlows hooks up the width options and lifts the monitor and
 * wait-list outputs to this class's own events, and Initialize starts the drag handler and then
 * the sub-flows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.UIConfigurators;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryFlow
    {
        public HistoryDateInfoDeleteFlow HistoryDateInfoDeleteFlowInstance { get; private set; }
        public HistoryDateInfoLoadFlow HistoryDateInfoLoadFlowInstance { get; private set; }
        public HistoryItemDeleteFlow HistoryItemDeleteFlowInstance { get; private set; }
        public HistoryItemLoadFlow HistoryItemLoadFlowInstance { get; private set; }
        public HistoryItemToMonitorFlow HistoryItemToMonitorFlowInstance { get; private set; }
        public HistoryItemsToWaitListFlow HistoryItemsToWaitListFlowInstance { get; private set; }

        private HistoryItemDragHandler _HistoryItemDragHandler = null;
        private ConfigureUIControls _ConfigureUIControls = null;
        private GridColumnWidthController _GridColumnWidthController = null;

        public HistoryFlow()
        {
            HistoryDateInfoDeleteFlowInstance = new HistoryDateInfoDeleteFlow();
            HistoryDateInfoLoadFlowInstance = new HistoryDateInfoLoadFlow();
            HistoryItemDeleteFlowInstance = new HistoryItemDeleteFlow();
            HistoryItemLoadFlowInstance = new HistoryItemLoadFlow();
            HistoryItemToMonitorFlowInstance = new HistoryItemToMonitorFlow();
            HistoryItemsToWaitListFlowInstance = new HistoryItemsToWaitListFlow();
        }

        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryItemDragHandler = new HistoryItemDragHandler();
            // Taken from the shared instances rather than created here, so the width subscription
            // in BuildFlows attaches to the same ConfigureUIControls that the playlist drop flow
            // also uses.
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
            _GridColumnWidthController = new GridColumnWidthController();

            HistoryDateInfoDeleteFlowInstance.BuildInstances(appBuilder);
            HistoryDateInfoLoadFlowInstance.BuildInstances(appBuilder);
            HistoryItemDeleteFlowInstance.BuildInstances(appBuilder);
            HistoryItemLoadFlowInstance.BuildInstances(appBuilder);
            HistoryItemToMonitorFlowInstance.BuildInstances(appBuilder);
            HistoryItemsToWaitListFlowInstance.BuildInstances(appBuilder);
        }

        public void BuildFlows()
        {
            _ConfigureUIControls.HistoryWidthOption += _GridColumnWidthController.Options;
            // The lambdas read Out_SongInfo and Out_SongInfos when they fire, not when they are
            // hooked up, so subscribers may be added after BuildFlows. If none is attached when a
            // sub-flow fires, the invocation throws a NullReferenceException.
            HistoryItemToMonitorFlowInstance.Out_SongInfo += s => Out_SongInfo(s);
            HistoryItemsToWaitListFlowInstance.Out_SongInfos += s => Out_SongInfos(s);

            HistoryDateInfoDeleteFlowInstance.BuildFlows();
            HistoryDateInfoLoadFlowInstance.BuildFlows();
            HistoryItemDeleteFlowInstance.BuildFlows();
            HistoryItemLoadFlowInstance.BuildFlows();
            HistoryItemToMonitorFlowInstance.BuildFlows();
            HistoryItemsToWaitListFlowInstance.BuildFlows();
        }

        /// <summary>
        /// Configure is only forwarded to the sub-flows; this class has nothing of its own to
        /// configure.
        /// </summary>
        public void Configure(Object value)
        {
            HistoryDateInfoDeleteFlowInstance.Configure(value);
            HistoryDateInfoLoadFlowInstance.Configure(value);
            HistoryItemDeleteFlowInstance.Configure(value);
            HistoryItemLoadFlowInstance.Configure(value);
            HistoryItemToMonitorFlowInstance.Configure(value);
            HistoryItemsToWaitListFlowInstance.Configure(value);
        }
        public void Initialize(Object value)
        {
            // The drag handler is the only part of this class that gets Initialize; the column
            // width controller is reached only through the HistoryWidthOption event.
            _HistoryItemDragHandler.Initialize(value);
            HistoryDateInfoDeleteFlowInstance.Initialize(value);
            HistoryDateInfoLoadFlowInstance.Initialize(value);
            HistoryItemDeleteFlowInstance.Initialize(value);
            HistoryItemLoadFlowInstance.Initialize(value);
            HistoryItemToMonitorFlowInstance.Initialize(value);
            HistoryItemsToWaitListFlowInstance.Initialize(value);
        }

        public event Action<SongInfo> Out_SongInfo;
        public event Action<IEnumerable<SongInfo>> Out_SongInfos;
    }
}
