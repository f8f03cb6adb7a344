using System.Text;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;
using Dranorel;
using Find = Dranorel.Find;

public class Model
{
    public static SqliteDatabase _dataSource;


    //for read only purpose, id usually
    public int ID;

    public int LastID;

    public string Name;

    public int Count;

    /*
     * for Model extension use
     */
    private StringBuilder _condition;

    //skeleton model (not related to any connection)
    //used for model extension
    protected List<Dictionary<string, object>> _data;
    protected List<string> _columns;

    /// <summary>
    /// Model contains model query
    /// 
    /// TableName  :   Target table name for this Model
    /// 
    /// Data    :   Model Query Data
    /// Columns  :   Current table header         
    /// </summary>
    protected string _tableName = string.Empty;
    public string IdColumn = "id";
    public string NameColumn = "name";
    public string[] Column;
    public StringBuilder QueryString;

    public Dictionary<string, string> _conditions = new Dictionary<string, string>();


    /// <summary>
    /// With no table name given, the table is the lower-cased type name.
    /// </summary>
    public Model()
    {
        List<Dictionary<string, object>> column = WSql.Exec(string.Format("PRAGMA table_info({0})", this.TableName));
        if (column.Count > 0)
        {
            this._columns = new List<string>(column.Count);
            for (int i = 0; i < column.Count; i++)
            {
                this._columns.Add(column[i]["name"] as string);
            }
        }
        else
        {
            Debug.LogError("Table " + TableName + " does not exists");
        }
    }

    public Model(string tableName)
    {
        List<Dictionary<string, object>> column = WSql.Exec(string.Format("PRAGMA table_info({0})", tableName));
        if (column.Count > 0)
        {
            this._columns = new List<string>(column.Count);
            for (int i = 0; i < column.Count; i++)
            {
                this._columns.Add(column[i]["name"] as string);
            }
            this._tableName = tableName;
        }
        else
        {
            Debug.LogError("Table " + tableName + " does not exists");
        }
    }

    #region Properties
    /*
     * Get Raw data from current model query
     */
    public List<Dictionary<string, object>> Data
    {
        get
        {
            return this._data;
        }
    }

    /*
     * Get appointed table name
     */
    public string TableName
    {
        get
        {
            // Falls back to the lower-cased type name while no name is set.
            if (string.IsNullOrEmpty(this._tableName))
            {
                this._tableName = this.GetType().ToString().ToLower();
            }

            return this._tableName;
        }
    }

    /*
     * Get table columns
     */
    public List<string> Columns
    {
        get
        {
            return this._columns;
        }
    }

    /*
     * Sets conditional statement for AND can be used
     */
    public void SetConditions(string column, object value, Find.Condition.Is isWhat = Find.Condition.Is.AndEqual, string table = "")
    {
        if (string.IsNullOrEmpty(table))
        {
            table = this.TableName;
        }
        bool hasEarlier = true;
        if (this._condition == null)
        {
            this._condition = new StringBuilder();
            hasEarlier = false;
        }
        string op;
        string type;
        switch (isWhat)
        {
            /////////////////////////   A O R   C O N D I T I O N   //////////////////////////////////

            case Find.Condition.Is.OrAtLeast:                                                       // OR at least
                // The symbols are reversed from the names. OrAtLeast writes column<=value, so the
                // value is the lower bound.
                op = " OR ";
                type = "<=";
                break;
            case Find.Condition.Is.OrGreater:                                                        // OR Greater
                op = " OR ";
                type = "<";
                break;
            case Find.Condition.Is.OrSmaller:                                                        // OR smaller
                op = " OR ";
                type = ">";
                break;
            case Find.Condition.Is.OrAtMost:                                                       // OR at most
                op = " OR ";
                type = ">=";
                break;
            case Find.Condition.Is.OrDifferent:                                                       // OR different
                op = " OR ";
                type = "<>";
                break;
            case Find.Condition.Is.OrEqual:                                                      // OR equal
                op = " OR ";
                type = "=";
                break;
            /////////////////////////   A N D   C O N D I T I O N   //////////////////////////////////
            case Find.Condition.Is.AndGreater:                                                      // AND greater
                op = " AND ";
                type = "<";
                break;
            case Find.Condition.Is.AndSmaller:                                                      // AND smaller
                op = " AND ";
                type = ">";
                break;
            case Find.Condition.Is.AndAtLeast:                                                      // AND at least
                op = " AND ";
                type = "<=";
                break;
            case Find.Condition.Is.AndAtMost:                                                       // AND at most
                op = " AND ";
                type = ">=";
                break;
            case Find.Condition.Is.AndDifferent:                                                    // AND different
                op = " AND ";
                type = "<>";
                break;
            case Find.Condition.Is.AndEqual:                                                        // AND equal
                op = " AND ";
                type = "=";
                break;
            ////////////////////////////////////////////////////////////////////////////////////////
            default:
                op = " AND ";
                type = "=";
                break;

        }
        // Strings are wrapped in double quotes, and any quotes inside are doubled.
        if (value is string)
        {
            value = @"""" + ((string)value).Replace(@"""", @"""""") + @"""";
        }
        if (hasEarlier)
        {
            this._condition.Append(op);
        }

        this._condition.Append(table).Append(".").Append(column).Append(type).AppendFormat("{0}", value).Append(" ");
    }

    /*
     * get final condition statement
     */
    public string Condition
    {
        // With no condition set, this falls back to matching id to ID, read anew each time.
        get
        {
            if (this._condition == null)
            {
                this.SetConditions("id", this.ID);
                string byId = this._condition.ToString();
                this._condition = null;
                return byId;
            }
            if (!string.IsNullOrEmpty(this._condition.ToString()))
            {
                return this._condition.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }

    #endregion

    #region Find Methods

    /* if the query is one time use, use FindOnce().
     * It will always return the first data from query result.
     */
    public Dictionary<string, object> FindOnce()
    {
        return FindOnce(new string[0]);
    }

    public Dictionary<string, object> FindOnce(string condition)
    {
        return FindOnce(new string[0], condition);
    }

    /// <summary>
    /// Returns the lowest-id matching row, or null when nothing matches.
    /// </summary>
    public Dictionary<string, object> FindOnce(string[] cols, string condition = null)
    {
        List<Dictionary<string, object>> result = this.FindAll(cols, condition, "id ASC", 1);

        if (result.Count > 0)
        {
            return result[0];
        }

        return null;
    }
    //expose to N tables unsession query
    public List<Dictionary<string, object>> Query(string query)
    {
        return WSql.Exec(query);
    }


    /* find all matching query from engine.
     */
    public List<Dictionary<string, object>> FindAll(string[] cols, string condition = null, string sort = "id ASC", int limit = -1)
    {
        if (string.IsNullOrEmpty(condition))
        {
            condition = this.Condition;
        }
        // QueryString is built anew on each call, from that call's columns, condition, sort and limit.
        {

            this.QueryString = new StringBuilder("SELECT ");


            // When no columns are passed, the configured Column is used, or else all table
            // columns.
            if (cols.Length <= 0)
            {
                if (this.Column != null && this.Column.Length > 0)
                {
                    cols = this.Column;
                }
                else
                {
                    cols = this._columns.ToArray();
                }
            }


            for (int i = 0; i < cols.Length; i++)
            {
                this.QueryString.Append(cols[i]);
                if (i + 1 != cols.Length)
                {
                    this.QueryString.Append(",");
                }
            }


            this.QueryString.Append(" FROM ").Append(this.TableName).Append(" WHERE ");

            if (condition.Length == 0)
            {
                this.QueryString.Append(" 1=1");
                condition = this.Condition;
                Debug.LogWarning(this.Condition.Length);

            }
            this.QueryString.Append(condition);

            // Sort is prefixed with the table name, so it must be a column name plus its
            // direction.
            this.QueryString.Append(" ORDER BY ").Append(this.TableName).Append(".").Append(sort).Append(" ");

            if (limit > 0)
            {
                this.QueryString.Append("LIMIT ").Append(limit);
            }
        }
        return this.Query(QueryString.ToString());
    }

    #endregion
}
