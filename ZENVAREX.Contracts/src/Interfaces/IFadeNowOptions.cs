/*
 * Contract for an object that holds a settable WPF Button named FadeNowButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Interfaces
{
    public interface IFadeNowOptions
    {
        Button FadeNowButton { get; set; }
    }
}
