// Stand-in for Unity's animation state machine (engine; not rebuilt): UnityEngine.Animator, AnimatorStateInfo and
// StateMachineBehaviour. No clip moves anything: the Animator holds its bool parameters, speed and current state, and
// calls the state behaviours' OnStateExit when Play leaves a state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Handed to the state behaviours; src reads nothing of it.
    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        // A state of the controller's layer 0 (a list, so Instantiate copies the controller with the animator).
        internal sealed class State
        {
            public int hash;
            public List<StateMachineBehaviour> behaviours;
        }

        List<State> m_States = new List<State>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        int m_State;
        bool m_HasState;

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

        // Scene-builder hook (not Unity API; Unity reads states from the controller asset): a state of layer 0
        // and the behaviours attached to it.
        public void AddState(string stateName, params StateMachineBehaviour[] behaviours)
        {
            State state = Find(StringToHash(stateName));
            if (state == null)
            {
                state = new State();
                m_States.Add(state);
            }
            state.hash = StringToHash(stateName);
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

        public float speed { get; set; }

        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex == 0 && Find(stateID) != null;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        // A state the controller lacks is refused with a warning, as Unity does. Changing state calls the old
        // state's OnStateExit. No clip plays, so normalizedTime is not kept.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int hash = StringToHash(stateName);
            if (m_States.Count > 0 && Find(hash) == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            if (m_HasState && m_State == hash)
            {
                return;
            }
            if (m_HasState)
            {
                Notify(m_State, b => b.OnStateExit(this, new AnimatorStateInfo(), 0));
            }
            m_State = hash;
            m_HasState = true;
        }

        void Notify(int state, Action<StateMachineBehaviour> call)
        {
            State s = Find(state);
            if (s != null)
            {
                foreach (StateMachineBehaviour b in s.behaviours.ToArray())
                {
                    call(b);
                }
            }
        }

        // Old Unity API that freezes the current state; no clip plays, so there is nothing to freeze.
        public void Stop()
        {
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

        // No clip or transition reads integer parameters, so nothing is kept.
        public void SetInteger(string name, int value)
        {
        }
    }
}
