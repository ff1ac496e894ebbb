/*
 * Defines the eight log levels as shared instances with IDs 0 to 7 and returns them as an array.
 * The nested LogLevel type is private, so these are the only LogLevel instances that can exist.
 */
namespace com.dalrilia.openkernel.log
{
    using System;

    public class OKLogLevels
    {
        public static readonly IOKLogLevel DEBUG = new LogLevel(0, "Debug");
        public static readonly IOKLogLevel INFO = new LogLevel(1, "Info");
        public static readonly IOKLogLevel WARN = new LogLevel(2, "Warning");
        public static readonly IOKLogLevel ERROR = new LogLevel(3, "Error");
        public static readonly IOKLogLevel FATAL = new LogLevel(4, "Fatal");
        public static readonly IOKLogLevel ACTION = new LogLevel(5, "Action");
        public static readonly IOKLogLevel FUNCTION = new LogLevel(6, "Function");
        public static readonly IOKLogLevel PERFORMANCE = new LogLevel(7, "Performance");
        /// <summary>
        /// Listed in ID order, so GetLevels()[id] is the level with that ID; for example, index 3
        /// is ERROR.
        /// </summary>
        private static readonly IOKLogLevel[] m_levels = new IOKLogLevel[] { DEBUG, INFO, WARN, ERROR, FATAL, ACTION, FUNCTION, PERFORMANCE };

        public static IOKLogLevel[] GetLevels()
        {
            // Returns the shared array itself, so writing into it changes the result for every
            // caller.
            return m_levels;
        }

        private class LogLevel : IOKLogLevel
        {
            protected int m_id;
            protected string m_name;

            internal LogLevel(int id, string name)
            {
                this.m_id = id;
                this.m_name = name;
            }

            public virtual int GetID()
            {
                return this.m_id;
            }

            public virtual string GetName()
            {
                return this.m_name;
            }
        }
    }
}
