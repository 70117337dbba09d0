#region Imports

using System;
using System.Diagnostics;
using System.Windows.Input;

#endregion

namespace ProMiNET.Utils
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// Method to execute to without any parameters
        /// </summary>
        private readonly Action mExecute;

        /// <summary>
        /// Indicates whether this command could execute
        /// </summary>
        private readonly Func<bool> mCanExecute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="pExecute"></param>
        public RelayCommand(Action pExecute) : this(pExecute, null)
        {
            
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="pExecute">The execution logic (without any parameters).</param>
        /// <param name="pCanExecute">The execution status logic.</param>
        public RelayCommand(Action pExecute, Func<bool> pCanExecute)
        {
            // Execute calls the delegate without a check, so a null action has to be rejected here
            // rather than failing later in Execute.
            if (pExecute == null)
                throw new ArgumentNullException("pExecute");

            mExecute = pExecute;
            mCanExecute = pCanExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// Executes this command
        /// </summary>
        /// <param name="pParameter">Is ignored.</param>
        public void Execute(object pParameter)
        {
            // The parameter is dropped; use RelayCommand<T> when the bound CommandParameter is
            // needed.
            mExecute();
        }

        /// <summary>
        /// Evalutes whether or not this command can execute.
        /// </summary>
        /// <param name="pParameter">Is ignored</param>
        /// <returns></returns>
        public bool CanExecute(object pParameter)
        {
            // A null predicate means the command can always run; otherwise the predicate is asked
            // on every requery.
            return mCanExecute == null || mCanExecute();
        }

        /// <summary>
        /// Triggered when the execution status of the command may have changed.
        /// </summary>       
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Without a predicate CanExecute is always true, so handlers are not registered
                // with RequerySuggested; WPF then never requeries this command.
                if (mCanExecute != null) CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (mCanExecute != null) CommandManager.RequerySuggested -= value;
            }
        }

        #endregion // ICommand Members      
    }

    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        /// <summary>
        /// Method to execute to
        /// </summary>
        private readonly Action<T> mExecute;

        /// <summary>
        /// Indicates whether this command could execute
        /// </summary>
        private readonly Predicate<T> mCanExecute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="pExecute"></param>
        public RelayCommand(Action<T> pExecute) : this(pExecute, null)
        {

        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="pExecute">The execution logic.</param>
        /// <param name="pCanExecute">The execution status logic.</param>
        public RelayCommand(Action<T> pExecute, Predicate<T> pCanExecute)
        {
            if (pExecute == null)
                throw new ArgumentNullException("pExecute");

            mExecute = pExecute;
            mCanExecute = pCanExecute;
        }

        #endregion // Constructors    

        #region ICommand Members

        /// <summary>
        /// Evalutes whether or not this command can execute.
        /// </summary>
        /// <param name="pParameter">The certain parameter.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public bool CanExecute(object pParameter)
        {
            // A null parameter disables the command whenever a predicate is set, even if T would
            // accept null. The cast throws InvalidCastException when the parameter is not a T.
            return mCanExecute == null || (pParameter != null && mCanExecute((T)pParameter));
        }

        /// <summary>
        /// Triggered when the execution status of the command may have changed.
        /// </summary>       
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Handlers are always registered with RequerySuggested, even without a predicate,
                // so the command is requeried on every input change. CommandManager keeps these
                // handlers only by weak reference, so the subscriber must hold its own reference.
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="pParameter">The certain parameter.</param>
        public void Execute(object pParameter)
        {
            // No null or type check is made here; a null parameter with a value-type T, or a
            // parameter of another type, throws on the cast.
            mExecute((T)pParameter);
        }

        #endregion // ICommand Members    
    }
}
