/*
 * Contracts for cancellable asynchronous operations that can be stepped as coroutines and that
 * report an exception, progress or a result. Factories build each operation or handler around a
 * callback that runs when it finishes. ICoroutineStarter and IMainThreadCallbackPump hide how
 * enumerators are scheduled and how callbacks reach the main thread.
 */
using System;
using System.Collections;

namespace Zenmetor.AsyncOperations
{
  public interface IAsyncOperation
  {
    bool isFinished { get; }
    void Cancel();
    IEnumerator GetEnumerator();
    Exception exception { get; }
  }

  public interface IAsyncAction<OperationProgress> : IAsyncOperation
  {
    OperationProgress progress { get; }
  }

  public interface IAsyncFunc<OperationResult> : IAsyncOperation
  {
    OperationResult result { get; }
  }

  public interface IAsyncFunc<OperationProgress, OperationResult> : IAsyncOperation
  {
    OperationProgress progress { get; }
    OperationResult result { get; }
  }

  public delegate TOperation OperationFactory<TOperation>(Action<TOperation> operationFinishedCallback);
}

namespace Zenmetor.AsyncOperations.Coroutines
{
  public interface ICoroutineStarter
  {
    object StartCoroutine(IEnumerator enumerator);
    void StopCoroutine(IEnumerator enumerator);
  }
}

namespace Zenmetor.AsyncOperations.MainThreadCallbackPump
{
  public interface IMainThreadCallbackPump
  {
    void CallOnMainThread(Action callback);
  }
}

namespace Zenmetor.AsyncOperations.OperationRefCounter
{
  public interface IOperationHandler
  {
    void FinishOperation();
  }

  public delegate void IOperationHandlerCancelledCallback(IOperationHandler handler);

  /// <summary>
  /// TOperationHandler is covariant, so a factory that yields a derived handler can be used where
  /// one yielding a base handler is expected. It receives the operation, a cancel callback and a
  /// finish callback.
  /// </summary>
  public delegate TOperationHandler IOperationHandlerFactory<TOperation, out TOperationHandler>(TOperation handledOperation, IOperationHandlerCancelledCallback onHandlerCanceled, Action<TOperation> onFinishCallback);
}
