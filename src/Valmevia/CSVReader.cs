/*
 * Loads a CSV table with a three-line header into memory as rows of objects, lets callers query
 * and edit it, and writes it back out. Lines come from a TextAsset, a string, a file or Resources,
 * and Parse hands them to ReadCSVHeader. The first three lines give field names, type names and
 * "primary" key markers, and the private constructor picks storage from how many fields are
 * marked: a List when none are, otherwise a Dictionary keyed by one cell value or by a
 * KeyValuePair of two. Each data line is split, converted cell by cell through
 * TypeReflection.TryConvert and stored by AddRow. Callers then find rows by key or by field value,
 * read typed cells from them, and Write emits the same three headers followed by the rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Valmevia
{
    public class CSVReader
    {
        #region 风格指定

        private const string kPrimaryKeyFlag = "primary";
        private const char kColumnSeparator = ',';
        private const char kTransferred = '\\';  // 用来转义字符串数组中的逗号 象'1,2','3,444'
        private const string kComment = "//";
        #endregion

        private readonly string fileName;  // 文件名
        private readonly string[] fieldNames;  // 字段名
        private readonly string[] fieldTypeNames;  // 字段类型名
        private readonly string[] primaryKeyStrings;  // 主键标志
        /// <summary>
        /// Column positions whose marker equals "primary", in column order; null when no column is
        /// marked.
        /// </summary>
        private readonly int[] primaryKeyIndexes;  // 主键索引
        private readonly string[] primaryKeys;  // 主键名
        private PrimaryKeyType primaryType;  // 主键类型
        /// <summary>
        /// Only one of dsWithPrimaryKey and dsNoPrimaryKey is created, by the constructor according
        /// to primaryType, and the other stays null. A method that touches one store must only run
        /// on a table of the matching key type.
        /// </summary>
        private readonly Dictionary<object, object[]> dsWithPrimaryKey;  // 带主键的数据
        private readonly List<object[]> dsNoPrimaryKey;  // 没有主键的数据

        public PrimaryKeyType PrimaryType
        {
            get { return primaryType; }
        }

        /// <summary>
        /// Reads the enum's numeric value as the number of key columns, because the constructor
        /// builds primaryType by casting that count.
        /// </summary>
        public int PrimaryCount
        {
            get { return (int)primaryType; }
        }

        public string[] PrimaryKeys
        {
            get { return primaryKeys; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// On keyed tables this counts distinct keys, so data lines that shared a key count once.
        /// </summary>
        public int Count
        {
            get { return primaryType == PrimaryKeyType.NoPrimaryKey ? dsNoPrimaryKey.Count : dsWithPrimaryKey.Count; }
        }

        /// <summary>
        /// Returns null when the header is rejected, including null input or fewer than three
        /// lines. Otherwise the reader holds every data line that split into exactly fieldCount
        /// cells, with cells that failed conversion left null.
        /// </summary>
        public static CSVReader Parse(string[] lines, string path)
        {
            CSVReader reader = ReadCSVHeader(lines, path);
            if (reader == null)
                return null;

            int lineCount = lines.Length;
            string[] fieldTypes = reader.fieldTypeNames;
            int fieldCount = reader.fieldNames.Length;
            // Data starts at index 3 because indexes 0 to 2 hold the names, the types and the key
            // markers.
            for (int lineIndex = 3; lineIndex < lineCount; ++lineIndex)
            {
                // 忽略注释
                if (lines[lineIndex].StartsWith(kComment))
                    continue;

                string[] values = Utilities.Split(lines[lineIndex], kColumnSeparator, kTransferred);
                // 解析错误
                if (values == null || values.Length == 0)
                    continue;

                // 值和字段对应数量
                if (values.Length != fieldCount)
                    continue;

                // The array starts all null, so cells that are empty or fail conversion stay null,
                // and the row is still added.
                object[] fields = new object[fieldCount];
                for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
                {
                    // 因空格是有意义的，所以只判断长度是否为空
                    if (String.IsNullOrEmpty(values[fieldIndex]))
                    {
                        fields[fieldIndex] = null;
                        continue;
                    }

                    // TryConvert takes the cell by ref, so it may rewrite the string in values as
                    // well as producing converted.
                    object converted;
                    // type convert failed skip
                    if (!TypeReflection.TryConvert(fieldTypes[fieldIndex], ref values[fieldIndex], out converted))
                        continue;
                    fields[fieldIndex] = converted;
                }

                // 添加数据
                reader.AddRow(fields);
            }

            // AddRow dropped rows with a null key cell, and a later row with an existing key
            // replaced the earlier one, so Count can be lower than the number of data lines.
            return reader;
        }

        /// <summary>
        /// Validates the first three lines only and returns an empty reader; no rows are read here.
        /// The marker line is not length-checked: the constructor reads only as far as the shorter
        /// of markers and fields.
        /// </summary>
        public static CSVReader ReadCSVHeader(string[] lines, string path)
        {
            // 校验样本
            if (lines == null || lines.Length < 3)
                return null;

#region 分解字段
            // 第一行：字段名
            string[] fieldNames = Utilities.Split(lines[0], kColumnSeparator, kTransferred);
            if (fieldNames == null || fieldNames.Length == 0)
                return null;

            // 验证括列名
            for (int n = 0; n < fieldNames.Length; n++)
            {
                if (string.IsNullOrEmpty(fieldNames[n]))
                    return null;
            }

            int fieldCount = fieldNames.Length;

            // 第二行：类型名
            string[] fieldTypeNames = Utilities.Split(lines[1], kColumnSeparator, kTransferred);
            // Every column needs a type name, because Parse converts cell i with
            // fieldTypeNames[i].
            if (fieldTypeNames == null || fieldTypeNames.Length != fieldCount)
                return null;

            // 第三行：主键(目前最多支持联合主键两个值)
            string[] primaryKeyStrings = Utilities.Split(lines[2], kColumnSeparator, kTransferred);
#endregion
            
            // lines.Length becomes the initial row capacity, which is an upper bound because the
            // header lines are included.
            return new CSVReader(path, fieldNames, fieldTypeNames, primaryKeyStrings, lines.Length);
        }

        /// <summary>
        /// A null asset or empty text returns null before anything is split.
        /// </summary>
        public static CSVReader ReadContent(TextAsset asset, string path)
        {
            if (asset == null || String.IsNullOrEmpty(asset.text))
                return null;

            // RemoveEmptyEntries drops blank lines before the header is located, so blank lines
            // above or inside the header do not shift the three header rows.
            string[] lines = asset.text.Split(new[] { PathHelper.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            return Parse(lines, path);
        }

        public static CSVReader ReadContent(string fullContent, string path)
        {
            // Unlike the TextAsset overload there is no check here, so fullContent must not be
            // null.
            string[] lines = fullContent.Split(new[] { PathHelper.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            return Parse(lines, path);
        }

        /// <summary>
        /// ReaderWriter.ReadAllLines keeps blank lines and returns null for a missing or unreadable
        /// file, and Parse turns that null into a null reader.
        /// </summary>
        public static CSVReader Read(string path)
        {
            string[] lines = ReaderWriter.ReadAllLines(path);
            return Parse(lines, path);
        }

        /// <summary>
        /// file is a Resources path; the same string is recorded as FileName.
        /// </summary>
        public static CSVReader ReadResources(string file)
        {
            string[] lines = ReaderWriter.ReadLinesFromResources(file);
            return Parse(lines, file);
        }

        /// <summary>
        /// Derives the key columns from the marker line and creates only the store that matches
        /// their count.
        /// </summary>
        private CSVReader(string fileName, string[] fieldNames, string[] fieldTypeNames, string[] primaryKeyStrings,
                          int capacity)
        {
            this.fileName = fileName;
            this.fieldNames = fieldNames;
            this.fieldTypeNames = fieldTypeNames;
            this.primaryKeyStrings = primaryKeyStrings;

            // init
            dsNoPrimaryKey = null;
            dsWithPrimaryKey = null;

            int fieldCount = fieldNames.Length;
            // A null marker line means the table has no keys.
            if (primaryKeyStrings != null)
            {
                List<int> temp = new List<int>(2);
                for (int i = 0; i < fieldCount; ++i)
                {
                    // is end !?
                    if (primaryKeyStrings.Length <= i)
                        break;

                    // This is an exact, case-sensitive match on "primary", so any other text
                    // leaves the column unkeyed. Example: markers "primary,,primary" over three
                    // fields give indexes [0, 2] and a DoublePrimaryKey table.
                    if (kPrimaryKeyFlag.Equals(primaryKeyStrings[i]))
                        temp.Add(i);
                }

                // 有主键
                if (temp.Count > 0)
                    primaryKeyIndexes = temp.ToArray();
            }

            // 类型
            primaryType = (PrimaryKeyType)(primaryKeyIndexes != null ? primaryKeyIndexes.Length : 0);
            // primaryType holds the marked-column count cast to PrimaryKeyType. Each case creates
            // the store for that key shape and records the key column names in column order.
            switch (primaryType)
            {
                case PrimaryKeyType.NoPrimaryKey:
                    dsNoPrimaryKey = new List<object[]>(capacity);
                    primaryKeys = null;
                    break;
                case PrimaryKeyType.SinglePrimaryKey:
                    dsWithPrimaryKey = new Dictionary<object, object[]>(capacity);
                    primaryKeys = new[] { fieldNames[primaryKeyIndexes[0]] };
                    break;
                case PrimaryKeyType.DoublePrimaryKey:
                    dsWithPrimaryKey = new Dictionary<object, object[]>(capacity);
                    primaryKeys = new[] { fieldNames[primaryKeyIndexes[0]], fieldNames[primaryKeyIndexes[1]] };
                    break;
            }
        }

        #region 增
        /// <summary>
        /// Keyed tables only, since dsWithPrimaryKey is null for NoPrimaryKey. Returns the stored
        /// row, or registers a new all-null row of fieldCount cells under primaryKey. The key cell
        /// inside a new row is not filled; if it stays empty, Write emits an empty cell and a
        /// reload drops the row. On DoublePrimaryKey tables primaryKey must be the
        /// KeyValuePair&lt;object, object&gt; form.
        /// </summary>
        public object[] CreateOrGetRow(object primaryKey)
        {
            object[] row;
            if (dsWithPrimaryKey.TryGetValue(primaryKey, out row))
                return row;

            row = new object[fieldNames.Length];
            dsWithPrimaryKey[primaryKey] = row;
            return row;
        }

        /// <summary>
        /// The same lookup as GetRowByPrimaryKey but without its NoPrimaryKey guard, so it needs a
        /// keyed table.
        /// </summary>
        public object[] GetRow(object primaryKey)
        {
            object[] row;
            if (dsWithPrimaryKey.TryGetValue(primaryKey, out row))
                return row;

            // 没有找到
            return null;
        }

        /// <summary>
        /// fields is stored as the same array, not a copy, so later edits to that array change the
        /// table.
        /// </summary>
        public void AddRow(object[] fields)
        {
            switch (PrimaryType)
            {
                case PrimaryKeyType.NoPrimaryKey:
                    dsNoPrimaryKey.Add(fields);
                    break;
                case PrimaryKeyType.SinglePrimaryKey:
                {
                    object primary1 = fields[primaryKeyIndexes[0]];
                    // Rows without a key value are dropped without notice.
                    if (primary1 == null)
                        break;

                    // This is an indexer assignment, so a duplicate key replaces the earlier row
                    // and the last row read wins.
                    dsWithPrimaryKey[fields[primaryKeyIndexes[0]]] = fields;
                }
                    break;
                case PrimaryKeyType.DoublePrimaryKey:
                {
                    object primary1 = fields[primaryKeyIndexes[0]];
                    if (primary1 == null)
                        break;

                    object primary2 = fields[primaryKeyIndexes[1]];
                    if (primary2 == null)
                        break;

                    // 組合key
                    KeyValuePair<object, object> key = new KeyValuePair<object, object>(primary1, primary2);
                    // The pair itself is the stored key. Lookups must pass new
                    // KeyValuePair<object, object>(a, b) in key-column order, with a and b equal
                    // to the converted cells and of the same boxed types.
                    dsWithPrimaryKey[key] = fields;
                }
                    break;
            }
        }
        #endregion

        #region 改
        /// <summary>
        /// Works on any row array by field name; because stored rows are shared arrays, a row
        /// returned by GetRow is edited in place. The value is not checked against the column type,
        /// and changing a key cell does not re-key the dictionary.
        /// </summary>
        public bool SetValueByField(object[] fieldValues, string fieldName, object value)
        {
            int indexOfField = GetFieldIndex(fieldName);
            // 不存在此字段
            if (indexOfField < 0)
                return false;

            // 重写值
            fieldValues[indexOfField] = value;

            return true;
        }

        /// <summary>
        /// Keyed tables only; on DoublePrimaryKey tables pass the KeyValuePair key. Returns false
        /// for an unknown field or a missing row.
        /// </summary>
        public bool SetValueByField(object primaryKey, string fieldName, object value)
        {
            //  不存在此字段
            int indexOfField = GetFieldIndex(fieldName);
            if (indexOfField < 0)
                return false;

            // 無此行數據
            object[] target;
            if (!dsWithPrimaryKey.TryGetValue(primaryKey, out target))
                return false;

            // 重寫值
            target[indexOfField] = value;
            return true;
        }

        /// <summary>
        /// Unkeyed tables only; rowIndex counts rows in load order, skipped lines excluded. value
        /// is boxed as T, so a later GetValueByField must ask for exactly that T.
        /// </summary>
        public bool SetValueByField<T>(int rowIndex, string fieldName, T value)
        {
            // index out of range
            if (dsNoPrimaryKey.Count <= rowIndex || rowIndex < 0)
                return false;

            // field isn't exist！
            int indexOfField = GetFieldIndex(fieldName);
            if (indexOfField < 0)
                return false;

            dsNoPrimaryKey[rowIndex][indexOfField] = value;

            return true;
        }

        #endregion

        #region 查

        /// <summary>
        /// A linear scan that returns the first match or -1. Ordinal comparison makes names
        /// case-sensitive unless another comparison is passed. Every by-name getter and setter goes
        /// through this scan.
        /// </summary>
        public int GetFieldIndex(string fieldName, StringComparison comparison = StringComparison.Ordinal)
        {
            int fieldCount = fieldNames.Length;
            for (int i = 0; i < fieldCount; ++i)
            {
                if (fieldName.Equals(fieldNames[i], comparison))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns null on unkeyed tables instead of touching the null dictionary.
        /// </summary>
        public object[] GetRowByPrimaryKey(object primaryValue)
        {
            if (primaryType == PrimaryKeyType.NoPrimaryKey)
                return null;

            object[] row;
            if (dsWithPrimaryKey.TryGetValue(primaryValue, out row))
                return row;

            return null;
        }

        /// <summary>
        /// object.Equals compares boxed values by type and value, so an int 5 cell does not match a
        /// long 5 argument. A null argument matches a null (empty) cell.
        /// </summary>
        public object[] GetRowByField(string field, object fieldValue)
        {
            int fieldIndex = GetFieldIndex(field);
            if (fieldIndex < 0)
                return null;

            // 匹配主键
            if (primaryType == PrimaryKeyType.SinglePrimaryKey && fieldIndex == primaryKeyIndexes[0])
                return GetRowByPrimaryKey(fieldValue);

            // 第一个符合的即停止
            if (primaryType == PrimaryKeyType.NoPrimaryKey)
            {
                int rowCount = dsNoPrimaryKey.Count;
                for (int i = 0; i < rowCount; ++i)
                {
                    if (Equals(dsNoPrimaryKey[i][fieldIndex], fieldValue))
                        return dsNoPrimaryKey[i];
                }
            }
            else
            {
                // Keyed tables, including lookups on the key columns of DoublePrimaryKey tables,
                // are scanned in dictionary enumeration order. "First match" is therefore
                // whichever row the dictionary yields first, not the first row loaded.
                foreach (KeyValuePair<object, object[]> pair in dsWithPrimaryKey)
                {
                    if (Equals(pair.Value[fieldIndex], fieldValue))
                        return pair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null only for an unknown field; otherwise a new list, which may be empty.
        /// </summary>
        public List<object[]> GetRowsByField(string field, object fieldValue)
        {
            int fieldIndex = GetFieldIndex(field);
            if (fieldIndex < 0)
                return null;

            // 容器
            List<object[]> rows = new List<object[]>();

            // 匹配主键 - 只能匹配到一個主鍵
            if (primaryType == PrimaryKeyType.SinglePrimaryKey && fieldIndex == primaryKeyIndexes[0])
            {
                // On a miss, execution falls through to the full scan below instead of returning.
                object[] row = GetRowByPrimaryKey(fieldValue);
                // 匹配到主键，直接返回
                if (row != null)
                {
                    rows.Add(row);
                    return rows;
                }
            }

            if (primaryType == PrimaryKeyType.NoPrimaryKey)
            {
                // 匹配所有
                int rowCount = dsNoPrimaryKey.Count;
                for (int i = 0; i < rowCount; ++i)
                {
                    if (Equals(dsNoPrimaryKey[i][fieldIndex], fieldValue))
                        rows.Add(dsNoPrimaryKey[i]);
                }
            }
            else
            {
                // 匹配所有
                foreach (KeyValuePair<object, object[]> pair in dsWithPrimaryKey)
                {
                    if (Equals(pair.Value[fieldIndex], fieldValue))
                        rows.Add(pair.Value);
                }
            }

            return rows;
        }
        #endregion

        #region 读取数据
        /// <summary>
        /// The fallback is default(T): null for reference types, 0 or false for value types. A
        /// returned 0 cannot be told apart from a missing cell.
        /// </summary>
        public T GetValueByField<T>(string fieldName, object[] values)
        {
            return GetValueByField(fieldName, values, default(T));
        }

        /// <summary>
        /// No conversion happens: the cell is returned only when it already is a T. A cell holding
        /// an int and read as float returns def, as do null cells, unknown fields and rows shorter
        /// than the field index.
        /// </summary>
        public T GetValueByField<T>(string fieldName, object[] values, T def)
        {
            int fieldIndex = GetFieldIndex(fieldName);

            object cellValue = null;
            if (fieldIndex >= 0 && fieldIndex < values.Length)
                cellValue = values[fieldIndex];

            if (cellValue is T)
                return (T)cellValue;

            return def;
        }

        /// <summary>
        /// The vector, quaternion, colour and rect getters all need a float[] cell of exactly their
        /// component count, and any other length or type yields def. Example: a cell {1, 2, 3} read
        /// as a Vector2 returns def.
        /// </summary>
        public Vector2 GetVectorByField(string fieldName, object[] values, Vector2 def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 2)
                return def;
            return new Vector2(cellValue[0], cellValue[1]);
        }

        public Vector3 GetVectorByField(string fieldName, object[] values, Vector3 def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 3)
                return def;
            return new Vector3(cellValue[0], cellValue[1], cellValue[2]);
        }

        public Vector4 GetVectorByField(string fieldName, object[] values, Vector4 def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 4)
                return def;
            return new Vector4(cellValue[0], cellValue[1], cellValue[2], cellValue[3]);
        }

        public Quaternion GetQuatByField(string fieldName, object[] values, Quaternion def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 4)
                return def;
            return new Quaternion(cellValue[0], cellValue[1], cellValue[2], cellValue[3]);
        }

        public Color GetColorByField(string fieldName, object[] values, Color def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 4)
                return def;
            return new Color(cellValue[0], cellValue[1], cellValue[2], cellValue[3]);
        }

        public Rect GetRectByField(string fieldName, object[] values, Rect def)
        {
            float[] cellValue = GetValueByField<float[]>(fieldName, values);
            if (cellValue == null || cellValue.Length != 4)
                return def;
            return new Rect(cellValue[0], cellValue[1], cellValue[2], cellValue[3]);
        }

        /// <summary>
        /// Reads the raw cell as TPrototype, getting default(TPrototype) when it is absent or of
        /// another type, and leaves the mapping to Utilities.ConvertToEnum.
        /// </summary>
        public TEnum GetEnumByField<TPrototype, TEnum>(string fieldName, object[] values, TEnum def)
        {
            TPrototype cellValue = GetValueByField<TPrototype>(fieldName, values);
            return Utilities.ConvertToEnum(cellValue, def);
        }

        /// <summary>
        /// The list getters need a float[][] cell. Inner arrays of the wrong length are skipped
        /// rather than failing, and a missing cell gives an empty list, never null.
        /// </summary>
        public List<Vector2> GetVec2ListByField(string fieldName, object[] values)
        {
            List<Vector2> vectors = new List<Vector2>();
            float[][] cellValue = GetValueByField<float[][]>(fieldName, values);
            if (cellValue != null)
            {
                for (int i = 0; i < cellValue.Length; ++i )
                {
                    // vector only 2 length
                    if (cellValue[i].Length != 2)
                        continue;
                    vectors.Add(new Vector2(cellValue[i][0], cellValue[i][1]));
                }
            }
            return vectors;
        }

        public List<Vector3> GetVec3ListByField(string fieldName, object[] values)
        {
            List<Vector3> vectors = new List<Vector3>();
            float[][] cellValue = GetValueByField<float[][]>(fieldName, values);
            if (cellValue != null)
            {
                for (int i = 0; i < cellValue.Length; ++i)
                {
                    // vector only 3 length
                    if (cellValue[i].Length != 3)
                        continue;
                    vectors.Add(new Vector3(cellValue[i][0], cellValue[i][1], cellValue[i][2]));
                }
            }
            return vectors;
        }

        public List<Vector4> GetVec4ListByField(string fieldName, object[] values)
        {
            List<Vector4> vectors = new List<Vector4>();
            float[][] cellValue = GetValueByField<float[][]>(fieldName, values);
            if (cellValue != null)
            {
                for (int i = 0; i < cellValue.Length; ++i)
                {
                    // vector only 4 length
                    if (cellValue[i].Length != 4)
                        continue;
                    vectors.Add(new Vector4(cellValue[i][0], cellValue[i][1], cellValue[i][2], cellValue[i][3]));
                }
            }
            return vectors;
        }

        public List<Quaternion> GetQuatListByField(string fieldName, object[] values)
        {
            List<Quaternion> quats = new List<Quaternion>();
            float[][] cellValue = GetValueByField<float[][]>(fieldName, values);
            if (cellValue != null)
            {
                for (int i = 0; i < cellValue.Length; ++i)
                {
                    // quaternion only 4 length
                    if (cellValue[i].Length != 4)
                        continue;
                    quats.Add(new Quaternion(cellValue[i][0], cellValue[i][1], cellValue[i][2], cellValue[i][3]));
                }
            }
            return quats;
        }
        #endregion

        #region 清空

        /// <summary>
        /// Removes rows only; the headers, key columns and choice of store stay, so AddRow works
        /// afterwards.
        /// </summary>
        public void Clear()
        {
            if (primaryType == PrimaryKeyType.NoPrimaryKey)
                dsNoPrimaryKey.Clear();
            else
                dsWithPrimaryKey.Clear();
        }

        #endregion

        #region 遍历全部数据

        /// <summary>
        /// Unkeyed rows are visited by index up to the count taken at the start. Keyed rows are
        /// visited by enumerating the dictionary, which throws if the action adds or removes rows.
        /// </summary>
        public void ForEachRows(Action<object[]> readerAction)
        {
            if (primaryType == PrimaryKeyType.NoPrimaryKey)
            {
                int rowCount = dsNoPrimaryKey.Count;
                for (int i = 0; i < rowCount; ++i)
                    readerAction(dsNoPrimaryKey[i]);
            }
            else
            {
                foreach (object[] row in dsWithPrimaryKey.Values)
                {
                    readerAction(row);
                }
            }
        }

        #endregion

        #region 儲存

        /// <summary>
        /// Builds the whole text in memory and then overwrites path. Any exception gives false with
        /// nothing logged. Comment lines and rows dropped while parsing are not reproduced.
        /// </summary>
        public bool Write(string path)
        {
            if (String.IsNullOrEmpty(path))
                return false;

            try
            {
                StringBuilder builder = new StringBuilder();
                WriteHeader(builder);
                WriteContent(builder);            
                File.WriteAllText(path, builder.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scalars are formatted with InvariantCulture, so numbers keep '.' decimals whatever the
        /// device locale is.
        /// </summary>
        private void WriteContent(StringBuilder builder)
        {
            int fieldCount = fieldNames.Length;
            // Rows come from whichever store the table's key type uses.
            foreach (object[] row in primaryType == PrimaryKeyType.NoPrimaryKey ? dsNoPrimaryKey : (IEnumerable<object[]>)dsWithPrimaryKey.Values)
            {
                for (int i = 0; i < fieldCount; ++i)
                {
                    // Empty text is what Parse turns back into null, so null cells survive a round
                    // trip.
                    string value = String.Empty;
                    // The [][] test must come first, because a type name such as float[][] also
                    // ends with [].
                    if (fieldTypeNames[i].EndsWith("[][]"))
                        value = Utilities.ConvertToArray2DString(row[i] as Array, TypeReflection.kSeparatorArray2D, TypeReflection.kSeparatorArray);
                    else if (fieldTypeNames[i].EndsWith("[]"))
                        value = Utilities.ConvertToArrayString(row[i] as Array, TypeReflection.kSeparatorArray);
                    else
                        value = row[i] != null ? Convert.ToString(row[i], CultureInfo.InvariantCulture) : String.Empty;
                    
                    // The separator goes only between cells, giving exactly fieldCount cells per
                    // line, which is the count Parse requires.
                    if (i != fieldCount - 1)
                        builder.Append(value).Append(kColumnSeparator);
                    else
                        builder.Append(value);
                }
                builder.AppendLine();
            }
        }

        /// <summary>
        /// Writes the three header lines as they were read, so marker text and key layout come back
        /// unchanged on reload.
        /// </summary>
        private void WriteHeader(StringBuilder builder)
        {
            builder.AppendLine(Utilities.Concat(fieldNames, kColumnSeparator));
            builder.AppendLine(Utilities.Concat(fieldTypeNames, kColumnSeparator));
            builder.AppendLine(Utilities.Concat(primaryKeyStrings, kColumnSeparator));
        }
        #endregion


    }
}
