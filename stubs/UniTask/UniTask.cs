// Stand-in for Cysharp's UniTask (Cysharp.Threading.Tasks): task-like types whose continuations run inline in the frame.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    public enum DelayType { DeltaTime, UnscaledDeltaTime, Realtime }
    public enum PlayerLoopTiming { Initialization, EarlyUpdate, FixedUpdate, PreUpdate, Update, PreLateUpdate, PostLateUpdate }

    /// <summary>
    /// A class here that keeps its outcome and can be awaited any number of times; the library's
    /// UniTask is a struct meant to be awaited only once.
    /// </summary>
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public class UniTask
    {
        internal bool done;
        internal Exception error;
        Action next;

        internal void Finish(Exception e)
        {
            error = e;
            done = true;
            var n = next;
            next = null;
            n?.Invoke();
        }

        internal void OnDone(Action a)
        {
            if (done) a();
            else next += a;
        }

        internal void Check()
        {
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public void Forget() => OnDone(() =>
        {
            if (error != null && error is not OperationCanceledException) Debug.LogException(error);
        });

        /// <summary>
        /// delayTiming is ignored: the delay is polled in Engine's wait step of each frame, where
        /// the library resumes at the chosen player loop timing.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => Wait(delayTimeSpan.TotalSeconds, ignoreTimeScale, cancellationToken);

        /// <summary>
        /// Realtime is counted like UnscaledDeltaTime, in simulated frame time; the library
        /// measures Realtime with a real clock.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => Wait(delayTimeSpan.TotalSeconds, delayType != DelayType.DeltaTime, cancellationToken);

        static UniTask Wait(double left, bool unscaled, CancellationToken ct)
        {
            var task = new UniTask();
            int frame = Time.frameCount;
            bool Poll()
            {
                if (ct.IsCancellationRequested) task.Finish(new OperationCanceledException(ct));
                else if (Time.frameCount == frame || (left -= unscaled ? Time.unscaledDeltaTime : Time.deltaTime) > 0) return false;
                else task.Finish(null);
                return true;
            }
            if (ct.IsCancellationRequested) Poll();
            else Engine.AddWait(Poll);
            return task;
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask task;
            public Awaiter(UniTask task) => this.task = task;
            public bool IsCompleted => task.done;
            public void GetResult() => task.Check();
            public void OnCompleted(Action continuation) => task.OnDone(continuation);
            public void UnsafeOnCompleted(Action continuation) => task.OnDone(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder<>))]
    public class UniTask<T> : UniTask
    {
        internal T result;

        public new Awaiter GetAwaiter() => new Awaiter(this);

        public new readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask<T> task;
            public Awaiter(UniTask<T> task) => this.task = task;
            public bool IsCompleted => task.done;
            public T GetResult()
            {
                task.Check();
                return task.result;
            }
            public void OnCompleted(Action continuation) => task.OnDone(continuation);
            public void UnsafeOnCompleted(Action continuation) => task.OnDone(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(UniTaskVoidMethodBuilder))]
    public class UniTaskVoid : UniTask
    {
    }

    static class Builder
    {
        internal static void Await<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = stateMachine;
            awaiter.OnCompleted(boxed.MoveNext);
        }
    }

    public struct UniTaskMethodBuilder
    {
        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { Task = new UniTask() };
        public UniTask Task { get; private set; }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => Task.Finish(null);
        public void SetException(Exception exception) => Task.Finish(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
    }

    public struct UniTaskMethodBuilder<T>
    {
        public static UniTaskMethodBuilder<T> Create() => new UniTaskMethodBuilder<T> { Task = new UniTask<T>() };
        public UniTask<T> Task { get; private set; }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult(T result)
        {
            Task.result = result;
            Task.Finish(null);
        }
        public void SetException(Exception exception) => Task.Finish(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
    }

    public struct UniTaskVoidMethodBuilder
    {
        public static UniTaskVoidMethodBuilder Create() => new UniTaskVoidMethodBuilder { Task = new UniTaskVoid() };
        public UniTaskVoid Task { get; private set; }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => Task.Finish(null);
        public void SetException(Exception exception) => Task.Finish(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => Builder.Await(ref awaiter, ref stateMachine);
    }

    public static class UnityWebRequestAsyncOperationExtensions
    {
        /// <summary>
        /// Completes at once with the request, not waiting for it to finish; the library awaits
        /// completion and throws when the request fails.
        /// </summary>
        public static UniTask<UnityWebRequest>.Awaiter GetAwaiter(this UnityWebRequestAsyncOperation op)
        {
            var task = new UniTask<UnityWebRequest> { result = op.webRequest };
            task.Finish(null);
            return task.GetAwaiter();
        }
    }
}
