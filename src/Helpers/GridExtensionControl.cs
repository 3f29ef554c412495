/*
 * A Grid with a bool IsVisibility property that switches the grid's own Visibility, so the grid
 * can be shown or hidden by binding a bool without a converter.
 */
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
   public class GridExtensionControl : Grid
   {
      public static readonly DependencyProperty IsVisibilityProperty =
         DependencyProperty.Register("IsVisibility",
            typeof(bool),
            typeof(GridExtensionControl),
            new PropertyMetadata(true));


      public bool IsVisibility
      {
         get { return (bool)GetValue(IsVisibilityProperty); }
         set { SetValue(IsVisibilityProperty, value); }
      }

      protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
      {
         base.OnPropertyChanged(e);
         if (e.Property == IsVisibilityProperty)
         {
            // False collapses the grid, so it takes no layout space; true makes it visible.
            Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
         }
      }
   }
}
