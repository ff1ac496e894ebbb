/*
 * Assigns integer codes to SQL column types and to three transaction isolation levels, and maps a
 * type code back to its name.
 */
namespace com.dalrilia.openkernel.impl.db
{
    public class DBSQLTypes
    {
        public const int BINARY = 1;
        public const int BLOB = 10;
        public const int CHAR = 2;
        public const int CLOB = 11;
        public const int DATE = 3;
        public const int DECIMAL = 4;
        public const int DOUBLE = 5;
        public const int FLOAT = 6;
        public const int INTEGER = 7;
        public const int NCLOB = 12;
        public const int NULL = 8;
        public const int NUMERIC = 9;
        /// <summary>
        /// The isolation-level constants reuse the values 1 to 3, which also mean BINARY, CHAR and
        /// DATE, so the two groups can't be told apart once stored in one field.
        /// </summary>
        public const int READ_COMMITTED = 1;
        public const int READ_UNCOMMITTED = 2;
        public const int SERIALIZABLE = 3;
        public const int TIMESTAMP = 13;
        public const int VARCHAR = 14;

        /// <summary>
        /// Looks up the name for a type code from 1 to 14. Passing READ_COMMITTED (1) returns
        /// "BINARY", and any other value, such as 0 or 15, returns "UNKNOWN".
        /// </summary>
        public static string GetStringForDBSQLType(int sqlType)
        {
            switch (sqlType)
            {
                case 1:
                    return "BINARY";

                case 2:
                    return "CHAR";

                case 3:
                    return "DATE";

                case 4:
                    return "DECIMAL";

                case 5:
                    return "DOUBLE";

                case 6:
                    return "FLOAT";

                case 7:
                    return "INTEGER";

                case 8:
                    return "NULL";

                case 9:
                    return "NUMERIC";

                case 10:
                    return "BLOB";

                case 11:
                    return "CLOB";

                case 12:
                    return "NCLOB";

                case 13:
                    return "TIMESTAMP";

                case 14:
                    return "VARCHAR";
            }
            return "UNKNOWN";
        }
    }
}
