/*
 * Forwards clicks on the catalog-info New button as the parameterless Out_Output event. The empty
 * default handler means raising the event needs no null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.Interfaces;

namespace ZENVAREX.BackEnd.Presenters
{
    public class CatalogInfoNewPresenter : IInitialize
    {
        public void Initialize(object args)
        {
            ((UIControls)args).CatalogAreaControls.CatalogInfoNewButton.Click += new RoutedEventHandler(buttonCatalogInfoNew_Click);
        }

        private void buttonCatalogInfoNew_Click(object sender, RoutedEventArgs e)
        {
            Out_Output();
        }
        public event Action Out_Output = delegate { };
    }
}
