// Stand-in for Prism.Events: the event aggregator, PubSubEvent(<T>), ThreadOption, filters and subscription tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Prism's SubscriptionToken is IDisposable and unsubscribes when disposed; this one has no
    /// Dispose, so a subscription ends only through Unsubscribe.
    /// </summary>
    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token = Guid.NewGuid();

        public bool Equals(SubscriptionToken other)
        {
            return other != null && _token == other._token;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return _token.GetHashCode();
        }
    }

    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        internal SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Func<object, bool> filter)
        {
            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter);
            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription.Token;
        }

        internal void InternalUnsubscribe(Delegate action)
        {
            // Every subscription of the action is removed here, while Prism removes only the first
            // matching one.
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Matches(action));
        }

        internal void InternalPublish(object payload, bool hasPayload)
        {
            List<Subscription> subscriptions;
            lock (_subscriptions)
            {
                // Subscribers whose target has been collected are dropped, as with Prism's weak references.
                _subscriptions.RemoveAll(s => !s.IsAlive);
                subscriptions = _subscriptions.ToList();
            }
            // Subscribers run in the order they subscribed; Prism runs them from the most recent
            // subscription back to the first.
            foreach (var subscription in subscriptions)
            {
                var action = subscription.GetAction();
                if (action == null || (subscription.Filter != null && !subscription.Filter(payload)))
                    continue;
                Action invoke = () => action.DynamicInvoke(hasPayload ? new[] { payload } : Array.Empty<object>());
                switch (subscription.ThreadOption)
                {
                    // UIThread with no SynchronizationContext falls through to the publisher
                    // thread here, whereas Prism throws InvalidOperationException when such a
                    // subscription is made.
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => InvokeUnwrapped(invoke), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => InvokeUnwrapped(invoke));
                        break;
                    default:
                        InvokeUnwrapped(invoke);
                        break;
                }
            }
        }

        private static void InvokeUnwrapped(Action invoke)
        {
            try
            {
                invoke();
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        private sealed class Subscription
        {
            private readonly Delegate _strongAction;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;

            public Subscription(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Func<object, bool> filter)
            {
                ThreadOption = threadOption;
                Filter = filter;
                // A null action throws NullReferenceException here when its Target is read; Prism
                // rejects it with ArgumentNullException.
                if (keepSubscriberReferenceAlive || action.Target == null)
                {
                    _strongAction = action;
                }
                else
                {
                    _target = new WeakReference(action.Target);
                    _method = action.Method;
                    _delegateType = action.GetType();
                }
            }

            public SubscriptionToken Token { get; } = new SubscriptionToken();

            public ThreadOption ThreadOption { get; }

            public Func<object, bool> Filter { get; }

            public bool IsAlive => _strongAction != null || _target.IsAlive;

            public Delegate GetAction()
            {
                if (_strongAction != null)
                    return _strongAction;
                var target = _target.Target;
                return target == null ? null : _method.CreateDelegate(_delegateType, target);
            }

            public bool Matches(Delegate action)
            {
                var own = GetAction();
                return own != null && own.Target == action.Target && own.Method == action.Method;
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false);
        }

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        public virtual void Publish()
        {
            InternalPublish(null, false);
        }

        public virtual void Unsubscribe(Action subscriber)
        {
            InternalUnsubscribe(subscriber);
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            return InternalSubscribe(action, threadOption, keepSubscriberReferenceAlive, filter == null ? null : p => filter((TPayload)p));
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload, true);
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            InternalUnsubscribe(subscriber);
        }
    }
}
