using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Specialized;
using System;

namespace ZENVAREX.Contracts.Collections

{
    /// <summary>
    /// An ObservableCollection that delivers change notifications on the UI thread of the first
    /// handler whose target is a WPF object.
    /// </summary>
    public class MTObservableCollection<T> : ObservableCollection<T>
    {
        #region constructors
        #endregion

        #region CollectionChanged event

        /// <summary>
        /// Overriding the event keeps the handler list in this class, so OnCollectionChanged can
        /// inspect each handler's target.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises a CollectionChanged event in multithreaded manner.
        /// </summary>
        /// <param name="e">NotifyCollectionChangedEventArgs</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                //Get the dispatcher object that is related to the event handler
                var dispatcher = (from NotifyCollectionChangedEventHandler nh in handler.GetInvocationList()
                                  let dpo = nh.Target as DispatcherObject
                                  where dpo != null
                                  select dpo.Dispatcher).FirstOrDefault();

                //Some event handler are related to UI object
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    // Invoke is synchronous, so the changing thread waits here. The method then
                    // re-enters on the dispatcher thread and takes the else branch. Handlers tied
                    // to other dispatchers also run on this first one.
                    dispatcher.Invoke(DispatcherPriority.DataBind, (Action)(() => OnCollectionChanged(e)));
                }
                else
                {
                    //No dispatcher is related to the event handler, then just invoke the event the old-fashion sequntiel way
                    foreach (NotifyCollectionChangedEventHandler nh in handler.GetInvocationList())
                        nh.Invoke(this, e);
                }


            }
        }
        #endregion CollectionChanged event

        public MTObservableCollection()
        {
        }

        /// <summary>
        /// Starts with a copy of the items; filling the collection this way raises no event.
        /// </summary>
        public MTObservableCollection(System.Collections.Generic.IEnumerable<T> collection) : base(collection)
        {
        }

    }
}
