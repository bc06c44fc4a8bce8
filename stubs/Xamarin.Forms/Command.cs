// Stand-in for Xamarin.Forms: Command and Command<T> (headless).
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
	public class Command : ICommand
	{
		readonly Action<object> execute;
		readonly Func<object, bool> canExecute;

		public Command(Action<object> execute)
		{
			this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
		}

		public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }

		public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute)
		{
			this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
		}

		public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
		{
			if (execute == null) throw new ArgumentNullException(nameof(execute));
			if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

		public void Execute(object parameter) => execute(parameter);

		public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
	}

	public sealed class Command<T> : Command
	{
		public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
		public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o))) { }

		/// <summary>
		/// Here a parameter of another type is converted or throws an InvalidCastException, and
		/// null gives default(T). Xamarin.Forms instead skips execution and reports CanExecute as
		/// false.
		/// </summary>
		static T Cast(object o)
		{
			if (o == null) return default(T);
			if (o is T t) return t;
			object v = o;
			return ValueConversion.TryConvert(ref v, typeof(T)) ? (T)v : throw new InvalidCastException();
		}
	}
}
