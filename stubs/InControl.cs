// Stand-in for the InControl input package: action sets with default and rebound bindings from the
// keys, mouse and controller controls that the host presses (Engine.Press), listening for a new
// binding, the last input type, and Save/Load of every action's bindings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace InControl
{
    public enum Key { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }
    public enum Mouse { None, LeftButton, RightButton, MiddleButton, NegativeX, PositiveX, NegativeY, PositiveY }
    public enum InputControlType
    {
        None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
        Action1, Action2, Action3, Action4, Command
    }
    public enum BindingSourceType { None, DeviceBindingSource, KeyBindingSource, MouseBindingSource, UnknownDeviceBindingSource }

    /// <summary>One bound control; equal to any binding of the same type and control.</summary>
    public abstract class BindingSource
    {
        internal readonly Enum control;
        protected BindingSource(Enum control) => this.control = control;
        public abstract BindingSourceType BindingSourceType { get; }
        internal float Value => UnityEngine.Input.now.TryGetValue(control, out float value) ? value : 0;
        public override string ToString() => BindingSourceType + ":" + control;
        public override bool Equals(object other) => other is BindingSource binding && binding.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
        public static bool operator ==(BindingSource a, BindingSource b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(BindingSource a, BindingSource b) => !(a == b);
        internal static BindingSource Parse(string text)
        {
            string[] parts = text.Split(':');
            return parts[0] switch
            {
                nameof(KeyBindingSource) => new KeyBindingSource(Enum.Parse<Key>(parts[1])),
                nameof(MouseBindingSource) => new MouseBindingSource(Enum.Parse<Mouse>(parts[1])),
                _ => new DeviceBindingSource(Enum.Parse<InputControlType>(parts[1])),
            };
        }
    }
    public class KeyBindingSource : BindingSource
    {
        public KeyBindingSource(Key key) : base(Enum.Parse<KeyCode>(key.ToString())) { }
        public override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;
    }
    public class MouseBindingSource : BindingSource
    {
        public MouseBindingSource(Mouse control) : base(control) { }
        public override BindingSourceType BindingSourceType => BindingSourceType.MouseBindingSource;
    }
    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(InputControlType control) : base(control) { }
        public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;
    }

    public class BindingListenOptions
    {
        public bool IncludeControllers = true;
        public bool IncludeMouseButtons = false;
        /// <summary>Called with each binding found while listening; false rejects it.</summary>
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
    }

    public class PlayerAction
    {
        readonly PlayerActionSet owner;
        readonly List<BindingSource> defaults = new List<BindingSource>();
        internal readonly List<BindingSource> bindings = new List<BindingSource>();
        internal BindingSource activeBinding;
        float lastValue;
        public string Name { get; }
        public float Value { get; private set; }
        public bool IsPressed => Value > 0;
        public bool WasPressed => Value > 0 && lastValue <= 0;
        public ReadOnlyCollection<BindingSource> Bindings => bindings.AsReadOnly();

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            this.owner = owner;
        }
        public void AddDefaultBinding(Key key) => AddDefaultBinding(new KeyBindingSource(key));
        public void AddDefaultBinding(Mouse control) => AddDefaultBinding(new MouseBindingSource(control));
        public void AddDefaultBinding(InputControlType control) => AddDefaultBinding(new DeviceBindingSource(control));
        void AddDefaultBinding(BindingSource binding)
        {
            defaults.Add(binding);
            AddBinding(binding);
        }
        public bool AddBinding(BindingSource binding)
        {
            if (bindings.Contains(binding)) return false;
            bindings.Add(binding);
            return true;
        }
        public bool RemoveBinding(BindingSource binding) => bindings.Remove(binding);
        public void ResetBindings()
        {
            bindings.Clear();
            bindings.AddRange(defaults);
        }
        public void ListenForBinding() => owner.listening = this;
        public void StopListeningForBinding()
        {
            if (owner.listening == this) owner.listening = null;
        }
        public bool IsListeningForBinding => owner.listening == this;

        internal void Update()
        {
            lastValue = Value;
            Value = 0;
            foreach (var binding in bindings.Where(b => b.Value > Value))
            {
                Value = binding.Value;
                activeBinding = binding;
            }
        }
    }

    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;
        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }
        public float X => positiveX.Value - negativeX.Value;
        public float Y => positiveY.Value - negativeY.Value;
    }

    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();
        internal PlayerAction listening;
        public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();
        public BindingSourceType LastInputType { get; private set; }
        public event Action<BindingSourceType> OnLastInputTypeChanged;

        protected PlayerActionSet() => InputManager.sets.Add(this);
        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }
        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) =>
            new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);

        public string Save() => JsonSerializer.Serialize(actions.ToDictionary(a => a.Name, a => a.bindings.Select(b => b.ToString()).ToList()));
        public void Load(string data)
        {
            var saved = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(data);
            foreach (var action in actions.Where(a => saved.ContainsKey(a.Name)))
            {
                action.bindings.Clear();
                action.bindings.AddRange(saved[action.Name].Select(BindingSource.Parse));
            }
        }

        internal void Update()
        {
            if (listening != null) Listen();
            BindingSourceType type = LastInputType;
            foreach (var action in actions)
            {
                action.Update();
                if (action.IsPressed) type = action.activeBinding.BindingSourceType;
            }
            if (type == LastInputType) return;
            LastInputType = type;
            OnLastInputTypeChanged?.Invoke(type);
        }

        /// <summary>Takes the first control pressed in this frame that the listen options allow.</summary>
        void Listen()
        {
            foreach (Enum control in UnityEngine.Input.now.Keys.Except(UnityEngine.Input.last.Keys).ToList())
            {
                BindingSource binding = control switch
                {
                    KeyCode key when Enum.TryParse(key.ToString(), out Key found) => new KeyBindingSource(found),
                    Mouse mouse when mouse <= Mouse.MiddleButton && ListenOptions.IncludeMouseButtons => new MouseBindingSource(mouse),
                    InputControlType device when ListenOptions.IncludeControllers => new DeviceBindingSource(device),
                    _ => null,
                };
                if (binding == null) continue;
                PlayerAction action = listening;
                if (ListenOptions.OnBindingFound?.Invoke(action, binding) == false) return;
                action.AddBinding(binding);
                action.StopListeningForBinding();
                return;
            }
        }
    }

    public class InputDevice
    {
        public bool CommandWasReleased => UnityEngine.Input.last.ContainsKey(InputControlType.Command) && !UnityEngine.Input.now.ContainsKey(InputControlType.Command);
    }
    public static class InputManager
    {
        internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
        /// <summary>Never null.</summary>
        public static InputDevice ActiveDevice { get; } = new InputDevice();
        internal static void UpdateSets()
        {
            foreach (var set in sets.ToList()) set.Update();
        }
    }
}
