/*
 * Singleton registry that dispatches callbacks keyed by type. Execute<T> resets the shared
 * ProgressIndicator on the WPF dispatcher, using the maximum from MaxProgressCallback when one is
 * set, and then hands T's registered Action to the indicator. AddOperation<T> passes an item to
 * T's registered Action<T>. Both calls do nothing until a ProgressIndicator is assigned and a
 * callback is registered for T.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.Commons.Operation
{
  public class OperationUtil
  {
    #region Singleton
    private static OperationUtil _Instance = new OperationUtil ();
    public static OperationUtil Instance {
      get {
        return _Instance;
      }
    }
    private OperationUtil ()
    {
      ExecutionCallbacks = new Dictionary<Type, Action> ();
      AddOperationCallbacks = new Dictionary<Type, object> ();
    }
    #endregion //Singleton

    #region ExecutionCallbacks
    private Dictionary<Type, Action> _ExecutionCallbacks;
    private Dictionary<Type, Action> ExecutionCallbacks {
      get { return _ExecutionCallbacks; }
      set { _ExecutionCallbacks = value; }
    }
    public void Execute<T> ()
    {
      // Calls made before registration, or before an indicator is set, return silently.
      if (ProgressIndicator != null && ExecutionCallbacks.ContainsKey (typeof(T))) {
        if (MaxProgressCallback != null) {
          var max_progress = MaxProgressCallback (typeof(T));
          // Dispatcher.Invoke blocks until the reset has run on the UI thread, so the indicator is
          // cleared before the callback starts.
          Application.Current.Dispatcher.Invoke (
            new Action (() => {
            ProgressIndicator.Reset (max_progress);
          })
          );
        } else {
          Application.Current.Dispatcher.Invoke (
            new Action (() => {
            ProgressIndicator.Reset ();
          })
          );
        }
        ProgressIndicator.Execute (ExecutionCallbacks [typeof(T)], false);
      }
    }
    public void RegisterExecutionCallback<T> (Action action)
    {
      ExecutionCallbacks.AddOrUpdate (typeof(T), action);
    }
    #endregion

    #region AddOperationCallbacks
    private Dictionary<Type, object> _AddOperationCallbacks;
    private Dictionary<Type, object> AddOperationCallbacks {
      get { return _AddOperationCallbacks; }
      set { _AddOperationCallbacks = value; }
    }
    public void AddOperation<T> (T operation)
    {
      if (ProgressIndicator != null && AddOperationCallbacks.ContainsKey (typeof(T))) {
        // The cast holds because RegisterAddOperationCallback<T> stores only an Action<T> under
        // typeof(T). Lookup uses the static T, so AddOperation<Base>(derived) reaches the Base
        // callback.
        var action = (Action<T>)AddOperationCallbacks [typeof(T)];
        action (operation);
      }
    }
    public void RegisterAddOperationCallback<T> (Action<T> callback)
    {
      AddOperationCallbacks.AddOrUpdate (typeof(T), callback);
    }
    #endregion

    public ProgressIndicator ProgressIndicator { get; set; }
    public Func<Type, int> MaxProgressCallback { get; set; }
  }
  
}
