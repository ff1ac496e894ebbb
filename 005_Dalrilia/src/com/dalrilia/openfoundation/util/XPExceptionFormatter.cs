/*
 * Builds a Java-style stack-trace text for an XPException. GetStackTrace writes the exception's
 * own text and raw stack, then one "Caused by" section per RethrowInfo on the rethrow list, then
 * sections taken from the inner exception's text. The nested StackTraceParser splits trace text
 * into lines and starts a new segment at each line beginning with "Caused".
 * RenderStackTraceAsCause prints each section against the trace rendered just before it, replacing
 * the bottom frames they share with a "... N more" line, so the order of sections decides what
 * gets elided.
 */
namespace com.dalrilia.openfoundation.util
{
    using System;

    internal class XPExceptionFormatter
    {
        private static readonly String NEWLINE = XPSystem.NewLine();
        /// <summary>
        /// Indent for the "... N more" line: three spaces under .NET, a tab otherwise, matching the
        /// DOTNET_PREFIX and JAVA_PREFIX frame indents.
        /// </summary>
        private static readonly String DOTDOTDOT = XPSystem.IsRunningInDotNet() ? "   ... " : "\t... ";

        internal XPException exception;

        public XPExceptionFormatter(XPException instance)
        {
            exception = instance;
        }

        public virtual String GetStackTrace()
        {
            XPStringBuilder buf = new XPStringBuilder(1000);

            buf.Append(exception.ToString());
            buf.Append(XPSystem.NewLine());
            buf.Append(exception.getMyStackTrace());

            // Entries are cast to RethrowInfo and walked from the last index down to 0;
            // wholeTheStackTrace starts as the last segment of the exception's own stack and
            // always holds the trace rendered most recently, which the next section is compared
            // against.
            IXPList previousRethrow = exception.getRethrowStack();
            //this is the logic that groups the repetitive stack tracees and put them into causes

            //Reformat the my own collected stack into a string array which can be easily manipulated
            String[] wholeTheStackTrace = ParseStackTrace(exception.getMyStackTrace());

            //Append the stack trace mark when a new rethrow was called
            //Append the stack trace of exceptions
            for (int i = previousRethrow.GetSize() - 1; i >= 0; i--)
            {
                RethrowInfo rethrowInfo = (RethrowInfo)previousRethrow.GetElement(i);
                String higherStack = rethrowInfo.getStack();

                //Reformat the parent exception stack into a string array which can be easily manipulated
                String[] higherStackTrace = ParseStackTrace(higherStack);

                String thrownExceptionClass = exception.GetType().FullName;
                String typeAndMessage = rethrowInfo.getTypeAndMessage();
                // Rethrow sections always get the "Caused by: " header followed by their
                // type-and-message line.
                Boolean needsCausedBy = true;
                RenderStackTraceAsCause(buf, typeAndMessage, higherStackTrace, wholeTheStackTrace, needsCausedBy);

                // The next section is compared with this trace, not with the exception's own
                // stack, so only frames shared with the neighbouring section are elided.
                wholeTheStackTrace = higherStackTrace;
            }

            System.Exception innerMostEmbeddedException = exception.GetInnerException();
            if (innerMostEmbeddedException != null)
            {
                String embeddedStack = XPException.ExceptionToString(innerMostEmbeddedException);

                // The inner exception's text can itself hold "Caused" lines, so it is split into
                // one frame array per segment.
                String[][] embeddedStackTraces = ParseStackTracesFrom(embeddedStack);

                for (int embeddedStackIndex = 0; embeddedStackIndex < embeddedStackTraces.Length; embeddedStackIndex++)
                {
                    String[] embeddedStackTrace = embeddedStackTraces[embeddedStackIndex];

                    // Only the first embedded segment gets a header; each later one already begins
                    // with its own "Caused..." line, because the parser keeps that line as the
                    // segment's first element. typeAndMessage is null here, so no extra type line
                    // is written.
                    Boolean needsCausedBy = (embeddedStackIndex == 0) ? true : false;
                    RenderStackTraceAsCause(buf, null, embeddedStackTrace, wholeTheStackTrace, needsCausedBy);

                    wholeTheStackTrace = embeddedStackTrace;
                }
            }

            return buf.ToString();
        }

        /// <summary>
        /// Returns only the segment after the last line starting with "Caused", or every line if
        /// there is none.
        /// </summary>
        private static String[] ParseStackTrace(String myStackTrace)
        {
            StackTraceParser parser = new StackTraceParser(myStackTrace);
            return parser.CurrentStackAsArray();
        }

        /// <summary>
        /// Returns all segments in order; the first holds the lines before the first "Caused" line
        /// and is empty if the text begins with one.
        /// </summary>
        private static String[][] ParseStackTracesFrom(String embeddedStackTrace)
        {
            StackTraceParser parser = new StackTraceParser(embeddedStackTrace);
            return parser.StacksAs2DArray();
        }

        private static void RenderStackTraceAsCause(XPStringBuilder sb, String typeAndMessage, String[] trace, String[] enclosingTrace, Boolean needsCausedBy)
        {
            //
            // Compress trace by stripping common ending
            //
            int m = trace.Length - 1;
            int n = enclosingTrace.Length - 1;
            // Walks both traces backwards from their last frames while the trimmed lines match, so
            // a tab-indented and a space-indented copy of the same frame count as equal.
            while (m >= 0 && n >= 0)
            {
                String thisFrame = XPStringUtility.Trim(trace[m]);
                String thatFrame = XPStringUtility.Trim(enclosingTrace[n]);
                if (!thisFrame.Equals(thatFrame))
                {
                    break;
                }
                m--;
                n--;
            }
            // Example: a 5-frame trace whose last 3 frames match the enclosing trace stops with m
            // = 1, so commonFrames = 5 - 1 - 1 = 3; frames 0 and 1 are printed, then "... 3 more".
            // If every frame matches, m ends at -1 and only the count line is printed.
            int commonFrames = trace.Length - 1 - m;

            // Append "Caused by" and exception name.
            Char lastChar = sb.CharAt(sb.GetLength() - 1);
            // Starts the section on a fresh line unless the buffer already ends with a line break;
            // this reads the buffer's last character, so the buffer must not be empty here.
            if (!(lastChar == '\r' || lastChar == '\n'))
            {
                sb.Append(NEWLINE);
            }
            if (needsCausedBy)
            {
                sb.Append("Caused by: ");


                //Append the middle exception message only when the exception is thrown again. (i.e, not in the 
                //case of a pure embedded stack comprised of intermediary exceptions with their own separate stacks
                if (typeAndMessage != null)
                {
                    sb.Append(typeAndMessage);
                    sb.Append(NEWLINE);
                }
            }

            // Append each element in the array.
            for (int i = 0; i <= m; i++)
            {
                sb.Append(trace[i]);
                sb.Append(NEWLINE);
            }
            // No count line when nothing matched, for example when either trace is empty.
            if (commonFrames != 0)
            {
                sb.Append(DOTDOTDOT);
                sb.Append(commonFrames);
                sb.Append(" more");
                sb.Append(NEWLINE);
            }
        }

        /// <summary>
        /// Parses the text once in its constructor; stacks holds one list per segment and
        /// currentStack is always the last of them.
        /// </summary>
        private class StackTraceParser
        {
            public const String DOTNET_PREFIX = "   at ";
            public const String JAVA_PREFIX = "\tat ";
            String stackTrace;

            internal IXPList currentStack = new XPArrayList();
            internal IXPList stacks = new XPArrayList();

            public StackTraceParser(String stackTrace)
            {
                this.stackTrace = stackTrace;
                // Registered before parsing so stacks holds at least one list even when the text
                // has no lines.
                stacks.Add(currentStack);
                ParseStack(stackTrace);
            }

            public virtual String[] CurrentStackAsArray()
            {
                return StackAsArray(stacks.GetSize() - 1);
            }

            private String[] StackAsArray(int i)
            {
                if (i < 0 || i >= stacks.GetSize())
                {
                    String[] emptyStack = new String[0];
                    return emptyStack;
                }
                IXPList theStack = (IXPList)stacks.GetElement(i);
                String[] y = new String[theStack.GetSize()];
                for (int j = 0; j < y.Length; j++)
                {
                    y[j] = (String)theStack.GetElement(j);
                }
                return y;
            }

            public virtual String[][] StacksAs2DArray()
            {
                String[][] answer = new String[stacks.GetSize()][];
                for (int i = 0; i < stacks.GetSize(); i++)
                {
                    answer[i] = StackAsArray(i);
                }
                return answer;
            }

            private void ParseStack(String stackTrace)
            {
                // Splits on both LF and CR, tracking the next index of each from nextLineStart;
                // the loop runs until neither remains, and the text after the last break becomes
                // the final frame.
                int start = XPStringUtility.IndexOf(stackTrace, '\n');
                int cr = XPStringUtility.IndexOf(stackTrace, '\r');
                int nextLineStart = 0;
                while (!(start == -1 && cr == -1))
                {
                    if (start == -1)
                    {
                        AddFrame(stackTrace, nextLineStart, cr);
                        nextLineStart = cr + 1;
                        if (nextLineStart == stackTrace.Length)
                        {
                            cr = -1;
                        }
                        else
                        {
                            cr = XPStringUtility.IndexOf(stackTrace, '\r', nextLineStart);
                        }
                    }
                    else if (cr == -1)
                    {
                        // Only LF remains: each LF ends a line, and two LFs in a row give an empty
                        // range that AddFrame drops.
                        AddFrame(stackTrace, nextLineStart, start);
                        nextLineStart = start + 1;
                        if (nextLineStart == stackTrace.Length)
                        {
                            start = -1;
                        }
                        else
                        {
                            start = XPStringUtility.IndexOf(stackTrace, '\n', nextLineStart);
                        }
                    }
                    else
                    {
                        // Both kinds remain: the earlier break ends the line, and the run of CR/LF
                        // after it is swallowed so a CR LF pair or blank lines give no empty
                        // frames. Example: for "a", CR, LF, "b", cr = 1 and start = 2, so end = 1,
                        // next moves to 2, frame "a" is added and parsing resumes at 3.
                        int next = (start < cr) ? start : cr;

                        int end = next;

                        // eat two new lines back to back
                        char nextChar = XPStringUtility.CharAt(stackTrace, next + 1);
                        while (nextChar == '\r' || nextChar == '\n')
                        {
                            next++;

                            // Stops the run at the last character so CharAt is never asked for an
                            // index past the end.
                            if (next + 1 == stackTrace.Length)
                                break;

                            nextChar = XPStringUtility.CharAt(stackTrace, next + 1);
                        }

                        AddFrame(stackTrace, nextLineStart, end);
                        nextLineStart = next + 1;
                        // When the break run reaches the end of the text, both indexes become -1
                        // so the loop ends; the final AddFrame then gets an empty range and
                        // ignores it.
                        if (nextLineStart == stackTrace.Length)
                        {
                            start = -1;
                            cr = -1;
                        }
                        else
                        {
                            start = XPStringUtility.IndexOf(stackTrace, '\n', nextLineStart);
                            cr = XPStringUtility.IndexOf(stackTrace, '\r', nextLineStart);
                        }
                    }
                }
                // the last trace
                AddFrame(stackTrace, nextLineStart, stackTrace.Length);
            }

            private void AddFrame(String stackTrace, int start, int end)
            {
                // Empty ranges come from consecutive breaks in the single-kind branches or from a
                // trailing break.
                if (start == end) return;
                String frame = XPStringUtility.Substring(stackTrace, start, end);
                // A line starting with "Caused" (no leading whitespace) opens a new segment and
                // becomes its first element.
                if (XPStringUtility.StartsWith(frame, "Caused"))
                {
                    AdvanceStack();
                }
                currentStack.Add(frame);
            }

            private void AdvanceStack()
            {
                //
                // FUN FACT:
                // This can only be called if the stack starts with the "Caused by" string.
                // In other words, a part of a stack that is not rethrown can NEVER have a "Caused by" on c# or java.
                //
                currentStack = new XPArrayList();
                // The previous list stays in stacks; only currentStack is replaced.
                stacks.Add(currentStack);
            }

            /// <summary>
            /// Returns the live list of the last segment, not a copy.
            /// </summary>
            public virtual IXPList GetStack()
            {
                return currentStack;
            }
        }
    }
}
