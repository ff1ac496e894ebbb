/*
 * Pairs one rule character with the state it leads to; FSMState.NextState gives the two special
 * rule values declared here their meaning.
 */
namespace com.dalrilia.openkernel.impl.util
{
    using com.dalrilia.openfoundation.util;

    public class FSMTransition
    {
        public char m_chRule;
        public FSMState m_stateNext;
        public const char WhiteSpace = ' ';
        public static readonly char TokenSeparator = XPConvert.ToChar(1);

        public FSMTransition(char chRule, FSMState stateNext)
        {
            this.m_chRule = chRule;
            this.m_stateNext = stateNext;
        }
    }
}
