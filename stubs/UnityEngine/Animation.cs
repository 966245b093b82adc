// Stand-in for Unity's animation state machine (engine; not rebuilt): UnityEngine.Animator, AnimatorStateInfo and
// StateMachineBehaviour. No clip moves anything: the Animator holds its parameters, speed and current state (with its
// normalized time from Time.time), and calls the state behaviours' OnStateEnter / OnStateExit when Play changes state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_ShortName;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        public int shortNameHash
        {
            get { return m_ShortName; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public float length
        {
            get { return m_Length; }
        }

        public float speed
        {
            get { return m_Speed; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_ShortName;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        // A state of the controller's layer 0 (a list, so Instantiate copies the controller with the animator).
        internal sealed class State
        {
            public string name;
            public int hash;
            public float length;
            public List<StateMachineBehaviour> behaviours;
        }

        List<State> m_States = new List<State>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();

        int m_State;
        bool m_HasState;
        // Normalized time of the current state at m_Since (Time.time).
        float m_Normalized;
        float m_Since;
        float m_Speed = 1f;
        bool m_Stopped;

        // Unity's hash of a state or parameter name (CRC-32 of the string).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        // Scene-builder hook (not Unity API; Unity reads states from the controller asset): a state of layer 0,
        // its clip length in seconds, and the behaviours attached to it.
        public void AddState(string stateName, float length, params StateMachineBehaviour[] behaviours)
        {
            State state = Find(StringToHash(stateName));
            if (state == null)
            {
                state = new State();
                m_States.Add(state);
            }
            state.name = stateName;
            state.hash = StringToHash(stateName);
            state.length = length > 0f ? length : 1f;
            state.behaviours = new List<StateMachineBehaviour>(behaviours);
        }

        State Find(int hash)
        {
            foreach (State s in m_States)
            {
                if (s.hash == hash)
                {
                    return s;
                }
            }
            return null;
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                m_Normalized = CurrentNormalized();
                m_Since = Time.time;
                m_Speed = value;
            }
        }

        float CurrentLength()
        {
            State state = Find(m_State);
            return state != null ? state.length : 1f;
        }

        float CurrentNormalized()
        {
            if (!m_HasState || m_Stopped || !enabled)
            {
                return m_Normalized;
            }
            return m_Normalized + (Time.time - m_Since) * m_Speed / CurrentLength();
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex == 0 && Find(stateID) != null;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        // A state the controller lacks is refused with a warning, as Unity does. A normalizedTime of -Infinity
        // keeps a state that is already playing where it is, and starts another one from 0.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int hash = StringToHash(stateName);
            if (m_States.Count > 0 && Find(hash) == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            bool same = m_HasState && m_State == hash;
            if (!same)
            {
                if (m_HasState)
                {
                    AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
                    Notify(m_State, (b, info) => b.OnStateExit(this, info, 0), old);
                }
                m_State = hash;
                m_HasState = true;
                m_Normalized = 0f;
            }
            if (!float.IsNegativeInfinity(normalizedTime))
            {
                m_Normalized = normalizedTime;
            }
            else if (same)
            {
                m_Normalized = CurrentNormalized();
            }
            m_Since = Time.time;
            m_Stopped = false;
            if (!same)
            {
                Notify(m_State, (b, info) => b.OnStateEnter(this, info, 0), GetCurrentAnimatorStateInfo(0));
            }
        }

        void Notify(int state, Action<StateMachineBehaviour, AnimatorStateInfo> call, AnimatorStateInfo info)
        {
            State s = Find(state);
            if (s != null)
            {
                foreach (StateMachineBehaviour b in s.behaviours.ToArray())
                {
                    call(b, info);
                }
            }
        }

        // Freezes the current state where it is (old Unity API).
        public void Stop()
        {
            m_Normalized = CurrentNormalized();
            m_Stopped = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (m_HasState)
            {
                State state = Find(m_State);
                info.m_ShortName = m_State;
                info.m_FullPath = state != null ? StringToHash("Base Layer." + state.name) : m_State;
                info.m_NormalizedTime = CurrentNormalized();
                info.m_Length = CurrentLength();
                info.m_Speed = m_Speed;
            }
            return info;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_Ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }
    }
}
