// Stand-in for System.Windows.Interactivity (Blend behaviours; not served by NuGet here): only the
// members that 026, 028, 029 and 030 call. A behaviour added to an object's collection is attached
// to it; an event trigger added to an object's triggers runs its actions on that event, whatever
// the event's handler type. Behaviours, triggers and actions are freezables held in freezable
// collections that are property values of their object, so WPF gives them that object as their
// inheritance context and a {Binding} on them reads the object's DataContext.
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    using Expression = System.Linq.Expressions.Expression;

    /// <summary>Something attached to one object at a time.</summary>
    public abstract class Behavior : Freezable
    {
        internal DependencyObject AssociatedDependencyObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedDependencyObject = associatedObject;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedDependencyObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>A behaviour for objects of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedDependencyObject;
    }

    /// <summary>
    /// A collection that attaches each item to the collection's object when the item is added and
    /// detaches it when it is removed.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T> where T : DependencyObject
    {
        private readonly DependencyObject owner;

        internal AttachableCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        internal abstract void AttachItem(T item, DependencyObject associatedObject);

        internal abstract void DetachItem(T item);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    DetachItem(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    AttachItem(item, owner);
                }
            }
        }
    }

    /// <summary>The behaviours of one object: adding attaches, removing detaches.</summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner) : base(owner)
        {
        }

        internal override void AttachItem(Behavior item, DependencyObject associatedObject)
        {
            item.Attach(associatedObject);
        }

        internal override void DetachItem(Behavior item)
        {
            item.Detach();
        }
    }

    /// <summary>Reaches the behaviours of an object.</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        /// <summary>The object's behaviours; the collection is made on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            BehaviorCollection behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        /// <summary>The object's event triggers; the collection is made on first use.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            TriggerCollection triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>An action that a trigger runs, with the trigger's event argument.</summary>
    public abstract class TriggerAction : Freezable
    {
        internal abstract void CallInvoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>An action for objects of type T.</summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected abstract void Invoke(object parameter);

        internal override void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }
    }

    /// <summary>The actions of one trigger.</summary>
    public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
    }

    /// <summary>Runs its actions, with the event's argument, each time the named event of its object is raised.</summary>
    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(EventTrigger), new PropertyMetadata(null));

        public EventTrigger()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public string EventName { get; set; }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

        /// <summary>
        /// Handles the event with a handler of the event's own delegate type, which hands the
        /// event's last argument (its event args) to the actions.
        /// </summary>
        internal void Attach(DependencyObject associatedObject)
        {
            EventInfo eventInfo = associatedObject.GetType().GetEvent(EventName);
            ParameterExpression[] parameters = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(parameter => Expression.Parameter(parameter.ParameterType, parameter.Name)).ToArray();
            Expression eventArgs = parameters.Length == 0 ? (Expression)Expression.Constant(null) : Expression.Convert(parameters[parameters.Length - 1], typeof(object));
            MethodInfo onEvent = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            Delegate handler = Expression.Lambda(eventInfo.EventHandlerType, Expression.Call(Expression.Constant(this), onEvent, eventArgs), parameters).Compile();
            eventInfo.AddEventHandler(associatedObject, handler);
        }

        private void OnEvent(object eventArgs)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(eventArgs);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }
    }

    /// <summary>The triggers of one object: adding one attaches it.</summary>
    public sealed class TriggerCollection : AttachableCollection<EventTrigger>
    {
        internal TriggerCollection(DependencyObject owner) : base(owner)
        {
        }

        internal override void AttachItem(EventTrigger item, DependencyObject associatedObject)
        {
            item.Attach(associatedObject);
        }

        internal override void DetachItem(EventTrigger item)
        {
        }
    }
}
