// Stand-in for Microsoft SQL Server: runs the T-SQL that Mobile31 and EF Core send on SQLite,
// rewriting what SQLite lacks, and keeps the schema's stored procedures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public enum SqlType { Int, BigInt, Float, Bit, NVarChar, DateTime2 }

    /// <summary>
    /// What one statement gave back: a result set when Names is set, and its row count.
    /// </summary>
    public class Result
    {
        public string[] Names;
        public SqlType[] Types;
        public List<object[]> Rows = new List<object[]>();
        public int Count;
    }

    /// <summary>
    /// One connection's session. Variables hold SQLite's values: long, double, string (dates as
    /// text that sorts in time order) or null.
    /// </summary>
    public class Engine : IDisposable
    {
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        // Quoted strings and [names] stay whole; the N of N'...' and -- comments are dropped.
        const string Token = @"(?<skip>--[^\n]*|\bN(?='))|(?<open>\()|(?<close>\))|(?<sep>[;,])|'(?:[^']|'')*'|\[[^\]]*\]|[^'\[\-();,N]+|.";
        readonly SqliteConnection db;

        public Engine(string file)
        {
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        public static string Text(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs a script whose batches are separated by GO lines.
        /// </summary>
        public void RunScript(string script)
        {
            foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                Execute(batch, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Runs a batch; output variables of EXEC come back in vars.
        /// </summary>
        public List<Result> Execute(string batch, Dictionary<string, object> vars)
        {
            var results = new List<Result>();
            var procedure = Regex.Match(batch, @"^(?:\s|--[^\n]*)*CREATE\s+PROC(?:EDURE)?\s+\[?(\w+)\]?(.*?)\bAS\b(.*)$", Options);
            if (procedure.Success)
            {
                Run("CREATE TABLE IF NOT EXISTS __Procedure (Name TEXT PRIMARY KEY COLLATE NOCASE, Params TEXT, Body TEXT)", vars, results);
                Run("INSERT INTO __Procedure VALUES (@name, @params, @body)", new Dictionary<string, object>
                {
                    ["@name"] = procedure.Groups[1].Value,
                    ["@params"] = procedure.Groups[2].Value,
                    ["@body"] = procedure.Groups[3].Value
                }, results);
                return results;
            }
            foreach (var statement in Split(batch, ';'))
            {
                Statement(statement, vars, results);
            }
            return results;
        }

        void Statement(string sql, Dictionary<string, object> vars, List<Result> results)
        {
            if (Regex.IsMatch(sql, @"^SET\s+(NOCOUNT|IMPLICIT_TRANSACTIONS)\b", Options))
            {
                return;
            }
            var set = Regex.Match(sql, @"^SET\s+(@\w+)\s*=(.*)$", Options);
            if (set.Success)
            {
                vars[set.Groups[1].Value] = Scalar("SELECT " + set.Groups[2].Value, vars);
                return;
            }
            var exec = Regex.Match(sql, @"^EXEC(?:UTE)?\s+\[?(\w+)\]?(.*)$", Options);
            if (exec.Success)
            {
                Call(exec.Groups[1].Value, Split(exec.Groups[2].Value, ','), vars, results);
                return;
            }
            // The IDENTITY seed and increment are dropped along with the column's type, so
            // numbering starts at 1 and steps by 1, unlike SQL Server, which uses the given seed
            // and increment.
            sql = Regex.Replace(sql, @"\w+\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
            var top = Regex.Match(sql, @"^SELECT\s+TOP\s*\((.+?)\)", Options);
            if (top.Success)
            {
                sql = "SELECT" + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            sql = Regex.Replace(sql, @"\bOFFSET\s+(.+?)\s+ROWS\s+FETCH\s+NEXT\s+(.+?)\s+ROWS\s+ONLY", "LIMIT $2 OFFSET $1", Options);
            var output = Regex.Match(sql, @"\s+OUTPUT\s+(?:INSERTED\.)?(\[\w+\]|1)", Options);
            if (output.Success)
            {
                sql = sql.Remove(output.Index, output.Length) + " RETURNING " + output.Groups[1].Value;
            }
            Run(sql, vars, results);
        }

        /// <summary>
        /// EXEC of a stored procedure: arguments by position, OUT ones copied back afterwards.
        /// </summary>
        void Call(string name, List<string> args, Dictionary<string, object> vars, List<Result> results)
        {
            var found = new List<Result>();
            Run("SELECT Params, Body FROM __Procedure WHERE Name = @name", new Dictionary<string, object> { ["@name"] = name }, found);
            if (found[0].Rows.Count == 0)
            {
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            }
            var declared = Regex.Matches((string)found[0].Rows[0][0], @"@\w+").Select(m => m.Value).ToList();
            var local = new Dictionary<string, object>();
            var outputs = new Dictionary<string, string>();
            for (int i = 0; i < declared.Count; i++)
            {
                // A missing argument becomes NULL here, whereas SQL Server uses the parameter's
                // declared default or fails with an error when it has none.
                var arg = i < args.Count ? args[i] : "NULL";
                var output = Regex.Match(arg, @"^(@\w+)\s+OUT(PUT)?$", Options);
                if (output.Success)
                {
                    arg = outputs[declared[i]] = output.Groups[1].Value;
                }
                local[declared[i]] = Scalar("SELECT " + arg, vars);
            }
            foreach (var statement in Split((string)found[0].Rows[0][1], ';'))
            {
                Statement(statement, local, results);
            }
            foreach (var output in outputs)
            {
                vars[output.Value] = local[output.Key];
            }
        }

        object Scalar(string sql, Dictionary<string, object> vars)
        {
            var results = new List<Result>();
            Run(sql, vars, results);
            return results[0].Rows.Count > 0 ? results[0].Rows[0][0] : null;
        }

        void Run(string sql, Dictionary<string, object> vars, List<Result> results)
        {
            using var command = db.CreateCommand();
            command.CommandText = sql;
            foreach (var v in vars)
            {
                command.Parameters.AddWithValue(v.Key, v.Value ?? DBNull.Value);
            }
            using var reader = command.ExecuteReader();
            var result = new Result { Count = reader.RecordsAffected };
            if (reader.FieldCount > 0)
            {
                result.Names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                var declared = Enumerable.Range(0, reader.FieldCount).Select(reader.GetDataTypeName).ToArray();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                }
                result.Types = Enumerable.Range(0, reader.FieldCount).Select(i => TypeOf(result, declared[i], i)).ToArray();
                result.Count = result.Rows.Count;
            }
            results.Add(result);
        }

        /// <summary>
        /// The column's declared type; for an expression, bit when it is cast to bit, else the
        /// type of its values.
        /// </summary>
        static SqlType TypeOf(Result result, string declared, int column)
        {
            if (Regex.IsMatch(result.Names[column], @"AS\s+bit\)", Options))
            {
                return SqlType.Bit;
            }
            // A column with no declared type and only NULL values comes out as nvarchar here,
            // where SQL Server would report the expression's own type.
            var value = result.Rows.Select(r => r[column]).FirstOrDefault(v => v != null);
            declared = declared.ToLowerInvariant();
            return declared.Contains("bigint") ? SqlType.BigInt
                : declared.Contains("int") ? SqlType.Int
                : declared.Contains("bit") ? SqlType.Bit
                : declared.Contains("date") ? SqlType.DateTime2
                : declared.Contains("float") || declared.Contains("real") ? SqlType.Float
                : declared.Contains("char") || declared.Contains("text") ? SqlType.NVarChar
                : value is long ? SqlType.Int
                : value is double ? SqlType.Float
                : SqlType.NVarChar;
        }

        /// <summary>
        /// Splits on the separator outside quotes, brackets and parentheses.
        /// </summary>
        static List<string> Split(string sql, char separator)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            int depth = 0;
            foreach (Match token in Regex.Matches(sql, Token, RegexOptions.IgnoreCase))
            {
                if (token.Groups["skip"].Success)
                {
                    continue;
                }
                depth += token.Groups["open"].Success ? 1 : token.Groups["close"].Success ? -1 : 0;
                if (depth == 0 && token.Groups["sep"].Success && token.Value[0] == separator)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(token.Value);
                }
            }
            parts.Add(part.ToString());
            return parts.Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
        }
    }
}
