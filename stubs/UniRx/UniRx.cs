// Stand-in for UniRx (not the real UniRx): Subject over System.Reactive, DelayFrame on the Host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public IDisposable Subscribe(Action<T> onNext) { return inner.Subscribe(onNext); }
    }

    public static class Observable
    {
        private class Delayed
        {
            public int frames, made;
            public Action deliver;
        }

        private static readonly List<Delayed> waiting = new List<Delayed>();

        // Each value comes out after frameCount more Host.FrameEnd events (dropped if Host.Reset came between).
        public static Subject<T> DelayFrame<T>(this IObservable<T> source, int frameCount)
        {
            var output = new Subject<T>();
            // The source is subscribed at once, with one output shared by all subscribers, whereas
            // UniRx's DelayFrame subscribes anew for each subscriber.
            source.Subscribe(value =>
            {
                waiting.Add(new Delayed { frames = frameCount, made = Time.frameCount, deliver = () => output.OnNext(value) });
                Host.FrameEnd -= Tick;
                Host.FrameEnd += Tick;
            });
            return output;
        }

        private static void Tick()
        {
            foreach (Delayed d in waiting.ToArray())
            {
                if (Time.frameCount < d.made)
                {
                    waiting.Remove(d);
                }
                else if (--d.frames <= 0)
                {
                    waiting.Remove(d);
                    d.deliver();
                }
            }
        }
    }
}
