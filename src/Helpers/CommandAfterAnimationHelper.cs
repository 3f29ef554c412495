/*
 * An animation timeline that animates nothing and exists to run a bound command with its parameter
 * once it completes. The command runs only when it is set and CanExecute returns true for the
 * parameter; setting a Command that is not an ICommand fails in the dependency property's type
 * check.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class CommandAfterAnimationHelper : AnimationTimeline
    {
        /// <summary>
        /// Команда вызывается по завершении анимации, если <see cref="CommandProperty"/> не null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandAfterAnimationHelper), new PropertyMetadata(null));

        /// <summary>
        /// Параметр для <see cref="CommandProperty"/>.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandAfterAnimationHelper), new PropertyMetadata(null));

        public CommandAfterAnimationHelper() : base()
        {
            // The handler is attached in the constructor, so instances made by CreateInstanceCore
            // for Freezable copies get it too.
            Completed += (_, _) =>
            {
                if (Command != null && Command.CanExecute(CommandParameter))
                    Command.Execute(CommandParameter);
            };
        }


        #region Command

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        #region CommandParameter

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        #endregion

        #region AnimationTimeline

        /// <summary>
        /// With object as the target type, the timeline can sit in a storyboard next to other
        /// animations just to mark a moment in time.
        /// </summary>
        public override Type TargetPropertyType => typeof(object);

        /// <summary>
        /// Freezable cloning needs a fresh instance of this exact type; its property values are
        /// copied afterwards by the Freezable machinery.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CommandAfterAnimationHelper();
        }

        #endregion

    }
}
