/*
 * Static helpers for Unity raycasts from a camera or world point, enum and string-to-object
 * conversion, shuffling, vertex colouring and deep copying. They also cover a text format for one-
 * and two-dimensional arrays built on single-character separators. ConvertToArrayString writes
 * empty fields for null elements, and ConvertToArray reads empty fields back as default(T). Split
 * relies on MakeSeparatorList, which produces alternating start and length entries and skips
 * separators preceded by an escape character. No method keeps shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Valmevia
{
    public static class Utilities
    {
        public static string BundleIdentifier { get { return Application.bundleIdentifier; } }

        public static string UniqueApplicationPath
        {
            get { return Utilities.BundleIdentifier; }
        }

        /// <summary>
        /// Returns the ticks (100 ns units) of local DateTime.Now elapsed since a fixed epoch;
        /// distinct values depend on calls landing on different clock readings.
        /// </summary>
        public static ulong GenerateRuntimeUniqueID()
        {
            DateTime	start = new DateTime(2000, 1, 1);
            TimeSpan	span = DateTime.Now - start;
            return (ulong) span.Ticks;
        }

        public static GameObject RayCastGameObject(Camera camera, Vector2 screenPos, int mask = -1)
        {
            Ray ray = camera.ScreenPointToRay(screenPos);
            RaycastHit hit;
            // The ray length is fixed at 1000 units, and the default mask -1 has every bit set, so
            // all layers are tested; a miss returns null.
            if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                return hit.collider.gameObject;
            }
            return null;
        }

        public static T RayCastComponent<T>(Camera camera, Vector2 screenPos, int mask = -1) where T : Component
        {
            Ray ray = camera.ScreenPointToRay(screenPos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                // Null when nothing is hit or when the hit object has no T component.
                return hit.collider.GetComponent<T>();
            }
            return default(T);
        }

        /// <summary>
        /// 射一条射线到地面,返回点
        /// </summary>
        public static Vector3 RayCastDown(Vector3 origin, int layerMask, Vector3 def, float maxDistance = 10000f)
        {
            RaycastHit hit;
            // layerMask is used as a layer index: 1 << layerMask tests only that one layer, so
            // passing 8 tests layer 8 alone. On a miss the caller's def point is returned.
            if (Physics.Raycast(origin, Vector3.down, out hit, maxDistance, 1 << layerMask))
            {
                return hit.point;
            }

            return def;
        }

        /// <summary>
        /// 射一条射线到地面,返回点
        /// </summary>
        public static Vector3 RayCastLines(Vector3 origin, Vector3[] directions, int layerMask, Vector3 def, float maxDistance = 10000f)
        {
            // Directions are tried in array order and the first one that hits decides the point;
            // layerMask is again a single layer index.
            for (int i = 0; i < directions.Length; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(origin, directions[i], out hit, maxDistance, 1 << layerMask))
                {
                    return hit.point;
                }
            }

            return def;
        }

        public static bool RayCastLines(Vector3 origin, Vector3[] directions, int layerMask, float maxDistance = 10000f)
        {
            RaycastHit hit;
            for (int i = 0; i < directions.Length; i++)
            {
                if (Physics.Raycast(origin, directions[i], out hit, maxDistance, 1 << layerMask))
                {
                    return true;
                }
            }

            return false;
        }

        public static T ConvertToEnum<T>(object val, T def = default(T))
        {
            try
            {
                // Null falls back to def. A string goes through Enum.Parse, which is
                // case-sensitive and throws for unknown names or a non-enum T; the exception is
                // logged and def returned. A boxed int or a T is cast directly, and any other type
                // yields def.
                if (val == null)
                {
                    return def;
                }

                if (val is string)
                {
                    return (T)Enum.Parse(typeof(T), val as string);
                }

                if (val is int || val is T)
                {
                    return (T)val;
                }
            }
            catch (Exception e)
            {
                Debuger.LogException(e);
            }

            return def;
        }

        /// <summary>
        /// 按照名字排序的比较器.
        /// 转换失败的情况下, 左比右-1
        /// </summary>
        public static int TransformIntNameComparar(Transform left, Transform right)
        {
            // Nulls sort after non-null transforms, and two nulls are equal. Names compare as
            // integers, so "2" precedes "10"; if either name is not an integer the result is -1,
            // whichever side failed.
            if (left == null && right == null)
                return 0;

            if (left == null)
                return 1;

            if (right == null)
                return -1;

            int li;
            if (!int.TryParse(left.name, out li))
            {
                return -1;
            }

            int ri;
            if (!int.TryParse(right.name, out ri))
            {
                return -1;
            }

            return li.CompareTo(ri);
        }

        /// <summary>
        /// 随机排序
        /// </summary>
        public static List<T> RandomSort<T>(IEnumerable<T> enumerableT, int length = -1)
        {
            List<T> res = new List<T>();

            if (length == 0)
            {
                return res;
            }

            // Each item is inserted at a uniformly chosen index among Count + 1 positions, giving
            // a uniform random permutation in one pass. A negative length takes every item; a
            // positive one stops after that many, so length 3 shuffles only the first three.
            System.Random random = new System.Random();
            int cnt = 0;
            foreach (var item in enumerableT)
            {
                if (length > 0 && cnt == length)
                {
                    break;
                }

                res.Insert(random.Next(res.Count + 1), item);
                cnt++;
            }

            return res;
        }

        /// <summary>
        /// 随机排序
        /// </summary>
        public static List<T> RandomSort<T>(T[] array, int length = -1)
        {
            int max = array.Length;
            if (length == 0 || max == 0)
            {
                return new List<T>();
            }

            // A negative length means the whole array; otherwise it is clamped to the array size,
            // so length 10 on 4 elements shuffles all 4. Only the leading elements are taken, then
            // shuffled by random insertion.
            length = length < 0 ? max : Mathf.Min(length, max);

            System.Random dom = new System.Random();
            List<T> list = new List<T>(length);

            for (int i = 0; i < length; ++i)
            {
                list.Insert(dom.Next(list.Count + 1), array[i]);
            }

            return list;
        }

        public static List<T> RandomSort<T>(List<T> array, int length = -1)
        {
            int max = array.Count;
            if (length == 0 || max == 0)
            {
                return new List<T>();
            }

            // Same clamping and insertion shuffle as the array overload, over the first items of
            // the list.
            length = length < 0 ? max : Mathf.Min(length, max);

            System.Random dom = new System.Random();
            List<T> list = new List<T>(length);

            for (int i = 0; i < length; ++i)
            {
                list.Insert(dom.Next(list.Count + 1), array[i]);
            }

            return list;
        }

        public static void SetVertexColor(Mesh mesh, Color32 color)
        {
            // Unity's object bool check also rejects destroyed meshes; the colour array is built
            // with exactly one entry per vertex.
            if (!mesh) return;
            Vector3[] vertices = mesh.vertices;
            Color32[] colors = new Color32[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
                colors[i] = color;
            mesh.colors32 = colors;
        }

        /// <summary>
        /// 转换字符串到对象数组
        /// </summary>
        /// <param name="variables"> 变量字符串数组 </param>
        /// <param name="declaration"> 变量声明符 </param>
        public static object[] ConvertToObjects(string[] variables, char declaration)
        {
            string name;
            string value;
            int num = variables.Length;
            object[] res = new object[num];

            for (int i = 0; i < num; ++i)
            {
                // Each entry must split into exactly two parts on declaration, name then value.
                // Otherwise, or when TypeReflection.TryConvert fails, the error is logged with a
                // 1-based position and that slot stays null, so the result keeps one slot per
                // input.
                string[] arg = variables[i].Split(declaration);
                if (arg.Length != 2)
                {
                    Debuger.LogErrorFormat("解析第{0}个变量时发生错误. {1}", i + 1, variables[i]);
                    continue;
                }

                name = arg[0];
                value = arg[1];
                object obj;
                if (!TypeReflection.TryConvert(value, ref name, out obj))
                {
                    Debuger.LogErrorFormat("解析第{0}个变量时发生错误. {1} {2}", i + 1, value, name);
                    continue;
                }
                res[i] = obj;
            }

            return res;
        }

        public static string ConvertToArrayString(string[] array, char separatorArray)
        {
            if (null == array || array.Length == 0)
            {
                return string.Empty;
            }

            return string.Join(separatorArray.ToString(), array);
        }

        /// <summary>
        /// 转换一维数组到字符串
        /// </summary>
        /// <param name="input"> 传入数值 </param>
        /// <param name="separatorArray"> 数组分割符号 </param>
        public static string ConvertToArrayString(Array array, char separatorArray)
        {
            if (null == array || array.Length == 0)
            {
                return string.Empty;
            }

            int cnt = array.Length;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < cnt; ++i)
            {
                object value = array.GetValue(i);
                // A null element contributes only the separator, leaving an empty field. Values
                // use the invariant culture and the final separator is cut off, so { 1, null, 3 }
                // with ',' gives "1,,3".
                if (value == null)
                {
                    sb.Append(separatorArray);
                    continue;
                }
                sb.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)).Append(separatorArray);
            }

            return sb.ToString(0, sb.Length - 1);
        }

        /// <summary>
        /// 转换字符串到一维数组
        /// </summary>
        /// <param name="input"> 传入字符 </param>
        /// <param name="cso"> 转换委托 </param>
        /// <param name="separatorArray"> 数组分割符号 </param>
        public static T[] ConvertToArray<T>(string input, ConvertStringToObject cso, char separatorArray, StringSplitOptions options = StringSplitOptions.None)
        {
            // Empty fields become default(T) without calling cso, so "1,,3" gives { 1, 0, 3 } when
            // cso parses ints. If cso throws or returns something not castable to T, the whole
            // call logs and returns null instead of a partial array.
            string[] arr = input.Split(new char[] { separatorArray }, options);
            if (null == arr || arr.Length == 0)
            {
                return null;
            }

            try
            {
                int cnt = arr.Length;
                T[] res = new T[cnt];

                for (int i = 0; i < cnt; ++i)
                {
                    if (!arr[i].Equals(string.Empty))
                    {
                        res[i] = (T)cso(arr[i]);
                        continue;
                    }
                    res[i] = default(T);
                }

                return res;
            }
            catch (Exception e)
            {
                Debuger.LogErrorFormat("数组类型转换失败, 输入源 : [{0}], 原因 : [{1}]", input, e);
            }

            return null;
        }

        /// <summary>
        /// 转换字符串到二维数组
        /// </summary>
        /// <param name="input"> 传入字符 </param>
        /// <param name="cso"> 转换委托 </param>
        /// <param name="separatorArray2D"> 二维数组分割符号 </param>
        /// <param name="separatorArray"> 一维数组分割符号 </param>
        public static T[][] ConvertToArray2D<T>(string input2D, ConvertStringToObject cso, char separatorArray2D, char separatorArray)
        {
            // Empty rows are dropped first, then each row is parsed by ConvertToArray; a row whose
            // conversion fails appears as a null inner array. "1,2;3" with ';' and ',' gives rows
            // of two and one elements.
            string[] oneList = input2D.Split(new char[] { separatorArray2D }, StringSplitOptions.RemoveEmptyEntries);
            if (null == oneList || oneList.Length == 0)
            {
                return null;
            }

            int cnt = oneList.Length;
            T[][] res = new T[cnt][];

            for (int i = 0; i < cnt; ++i)
            {
                res[i] = ConvertToArray<T>(oneList[i], cso, separatorArray);
            }

            return res;
        }

        /// <summary>
        /// 转换二维数组到字符串
        /// </summary>
        /// <param name="input"> 传入数值 </param>
        /// <param name="separatorArray2D"> 二维数组分割符号 </param>
        /// <param name="separatorArray"> 一维数组分割符号 </param>
        public static string ConvertToArray2DString(Array array2D, char separatorArray2D, char separatorArray)
        {
            if (null == array2D || array2D.Length == 0)
            {
                return string.Empty;
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < array2D.Length; ++i)
            {
                // Each element must itself be an Array (jagged layout), or the cast throws; a null
                // or empty row writes an empty string. The trailing row separator is trimmed, so
                // {{1,2},{3}} gives "1,2;3".
                sb.Append(ConvertToArrayString((Array)array2D.GetValue(i), separatorArray)).Append(separatorArray2D);
            }

            return sb.ToString(0, sb.Length - 1);
        }

        /// <summary>
        /// 制作分划线索引
        /// </summary>
        /// <param name="line"> 目标字符串 </param>
        /// <param name="separator"> 分割符 </param>
        public static List<int> MakeSeparatorList(string line, char separator, char transferred)
        {
            List<int> res = new List<int>(32);
            int separatorIndex;
            int valueBegin = 0;
            int searchBegin = 0;
            int lineLength = line.Length;

            // The output alternates start index and length for each field, beginning with start 0;
            // "a,b" gives [0,1,2,1] and "a," gives [0,1,2,0], whose last field is empty.
            res.Add(0);

            while (true)
            {
                separatorIndex = line.IndexOf(separator, searchBegin);

                // A separator preceded by the escape character is skipped and the search resumes
                // after it; the escape stays inside the field, so "a\,b" yields the single pair
                // [0,4]. No further separator makes the line end close the last field.
                if (separatorIndex < 0)
                {
                    separatorIndex = lineLength;
                }
                else if ((separatorIndex > 0) && (line[separatorIndex - 1] == transferred))
                {
                    // 继续下一次查找
                    searchBegin = separatorIndex + 1;
                    continue;
                }

                // #0 添加指针 和 长度
                res.Add(separatorIndex - valueBegin);

                // Stepping past the separator beyond the line length ends the scan once the last
                // field is recorded. A separator as the final character still leaves the index
                // equal to the length, which adds one more empty field.
                if ((separatorIndex += 1) > lineLength)
                {
                    break;
                }

                valueBegin = separatorIndex;
                searchBegin = valueBegin;
                res.Add(valueBegin);
            }

            return res;
        }

        public static string Concat(string[] array, char separator)
        {
            if (null == array || array.Length == 0)
            {
                return string.Empty;
            }

            int len = 0;
            int cnt = array.Length;

            for (int i = 0; i < cnt; ++i)
            {
                len += array[i] != null ? array[i].Length : 0;
            }

            // Null or empty entries write only a separator, and the trailing separator is removed,
            // so { "a", null, "b" } gives "a,,b".
            System.Text.StringBuilder sb = new System.Text.StringBuilder(len + 100);

            for (int i = 0; i < cnt; ++i)
            {
                if (string.IsNullOrEmpty(array[i]))
                {
                    sb.Append(separator);
                }
                else
                {
                    sb.Append(array[i]).Append(separator);
                }
            }

            return sb.ToString(0, sb.Length - 1);
        }

        /// <summary>
        /// 分割字符串
        /// </summary>
        /// <param name="line"> 分割字符串 </param>
        /// <param name="separator"> 分割符 </param>
        /// <param name="trimChars"> 修剪字符 </param>
        public static string[] Split(string line, char separator, char transferred, params char[] trimChars)
        {
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }

            // NOTE
            // 构成表结构就是： |指针0|长度0|指针1|长度1|指针2|长度2|...|指针n|长度n|
            List<int> idxList = Utilities.MakeSeparatorList(line, separator, transferred);
            int idxCnt = idxList.Count;
            // Each field takes two entries, so the field count is half the list. With a single
            // field the line is returned whole and untrimmed.
            int resLen = idxCnt / 2;

            if (resLen <= 1)
            {
                return new string[] { line };
            }

            int arrIdx = 0;
            string[] res = new string[resLen];

            // #1 查找每个分隔点
            for (int i = 0; i < idxCnt - 1; i += 2)
            {
                // Zero-length fields become string.Empty; others are trimmed with trimChars, and
                // an empty trimChars makes Trim remove whitespace.
                if (idxList[i + 1] <= 0)
                {
                    res[arrIdx++] = string.Empty;
                    continue;
                }

                res[arrIdx++] = line.Substring(idxList[i], idxList[i + 1]).Trim(trimChars);
            }

            // #2 返回结果
            return res;
        }

        public static string[] Split(string line, char separator, char transferred, StringSplitOptions options, params char[] trimChars)
        {
            // Runs the basic Split and then drops every empty field; returns null when the line is
            // empty or no non-empty field remains.
            string[] res = Utilities.Split(line, separator, transferred, trimChars);

            if (null == res || res.Length == 0)
            {
                return null;
            }

            int cnt = res.Length;
            List<string> arr = new List<string>(cnt);

            for (int i = 0; i < cnt; ++i)
            {
                string obj = res[i];

                if (obj.Equals(string.Empty))
                {
                    continue;
                }

                arr.Add(obj);
            }

            if (arr.Count == 0)
            {
                return null;
            }

            return arr.ToArray();
        }

        public static bool FindObjects<T>(List<T> sources, Predicate<T> predicate, List<T> addResultToList)
        {
            // Matches are appended without clearing the list, so the result is true whenever the
            // list is non-empty afterward, even if it already held items and nothing matched.
            for (int i = 0, iMax = sources.Count; i < iMax; ++i)
            {
                if (predicate(sources[i]))
                {
                    addResultToList.Add(sources[i]);
                }
            }

            return addResultToList.Count > 0;
        }

        public static bool FindObjects<T>(T[] sources, Predicate<T> predicate, List<T> addResultToList)
        {
            for (int i = 0, iMax = sources.Length; i < iMax; ++i)
            {
                if (predicate(sources[i]))
                {
                    addResultToList.Add(sources[i]);
                }
            }

            return addResultToList.Count > 0;
        }

        public static bool FindObjects<KeyType, ValueType>(Dictionary<KeyType, ValueType> sources,
            Predicate<ValueType> predicate,
            List<ValueType> addResultToList)
        {
            // Only values are tested and collected; keys are ignored, and the same appending rule
            // applies.
            Dictionary<KeyType, ValueType>.ValueCollection.Enumerator e = sources.Values.GetEnumerator();

            while (e.MoveNext())
            {
                if (predicate(e.Current))
                {
                    addResultToList.Add(e.Current);
                }
            }

            return addResultToList.Count > 0;
        }

        public static T Copy<T>(T graph)
        {
            if (null == graph)
            {
                return default(T);
            }

            // Deep clone by a BinaryFormatter round trip through memory; every type in the object
            // graph must be serializable or Serialize throws.
            MemoryStream m = new MemoryStream();
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(m, graph);
            m.Seek(0, SeekOrigin.Begin);

            return (T)b.Deserialize(m);
        }
    }
}
