/*
 * Represents one node of a character-driven state machine. Set installs the ordered transitions
 * and a default next state. NextState picks the successor for one input character, and CheckState
 * checks that every reachable state has a default and that all of its transitions are complete.
 */
namespace com.dalrilia.openkernel.impl.util
{
    using com.dalrilia.openfoundation.util;
    using System;

    public class FSMState
    {
        /// <summary>
        /// Transitions are tried in array order, so an earlier rule wins over a later one that also
        /// matches.
        /// </summary>
        private FSMTransition[] m_pTransitions;
        private FSMState m_pDefault;
        /// <summary>
        /// Caches a successful CheckState result and also guards against cycles during the
        /// recursive check.
        /// </summary>
        private bool m_bValid;
        private static readonly char[] g_arrTokenSeparators = new char[] { '=', '>', '<', '(', ')', '{', '}', '!', ',', '+', '*', '/', '%', '?', ':', '&', '|', '^', ';', '#', '.' };

        public FSMState()
        {
            this.m_bValid = false;
        }

        public virtual bool CheckState()
        {
            if (this.m_pDefault == null)
            {
                return false;
            }
            if (!this.m_bValid)
            {
                // Set to true before walking successors, so a cycle back to this state returns
                // true instead of recursing forever; any failing transition sets it back to false.
                this.m_bValid = true;
                for (int i = 0; i < this.m_pTransitions.Length; i++)
                {
                    if ((this.m_pTransitions[i] == null) || (this.m_pTransitions[i].m_stateNext == null))
                    {
                        return this.m_bValid = false;
                    }
                    if (!this.m_pTransitions[i].m_stateNext.CheckState())
                    {
                        return this.m_bValid = false;
                    }
                }
            }
            return true;
        }

        private bool CompareToUpper(char chInput, char chUpper)
        {
            if (chInput == chUpper)
            {
                return true;
            }
            // Case folding covers ASCII lowercase only: 'a' (97) minus a space (32) gives 'A'
            // (65), so rules must be written in uppercase to match both cases.
            return ((((chInput >= 'a') && (chInput <= 'z')) && ((chInput - ' ') == chUpper)));
        }

        /// <summary>
        /// Set must be called first. A space rule matches any whitespace, and the TokenSeparator
        /// rule matches whitespace or a separator character; other rules match literally, or
        /// case-folded when bCaseSensitive is false. With no match, the default state is returned.
        /// </summary>
        public virtual FSMState NextState(char chInput, bool bCaseSensitive)
        {
            for (int i = 0; i < this.m_pTransitions.Length; i++)
            {
                FSMTransition transition = this.m_pTransitions[i];
                if (' ' == transition.m_chRule)
                {
                    if (this.IsWhiteSpace(chInput))
                    {
                        return transition.m_stateNext;
                    }
                }
                else if (FSMTransition.TokenSeparator == transition.m_chRule)
                {
                    if (this.IsWhiteSpace(chInput) || this.IsToken(chInput))
                    {
                        return transition.m_stateNext;
                    }
                }
                else if (bCaseSensitive)
                {
                    if (chInput == transition.m_chRule)
                    {
                        return transition.m_stateNext;
                    }
                }
                else if (this.CompareToUpper(chInput, transition.m_chRule))
                {
                    return transition.m_stateNext;
                }
            }
            return this.m_pDefault;
        }

        private bool IsToken(char chInput)
        {
            for (int i = 0; i < g_arrTokenSeparators.Length; i++)
            {
                if (g_arrTokenSeparators[i] == chInput)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsWhiteSpace(char chInput)
        {
            // Accepts the range from tab to carriage return (tab, line feed, vertical tab, form
            // feed, carriage return) and space.
            return (((('\t' <= chInput) && (chInput <= '\r')) || (' ' == chInput)));
        }

        public virtual void Set(FSMTransition[] pTransitions, FSMState pDefault)
        {
            this.m_pTransitions = pTransitions;
            this.m_pDefault = pDefault;
        }
    }
}
