/*
 * Maps type names from text tables, such as "int", "float[]" or "bool[][]", to converters that
 * turn a cell's text into a value. The static constructor fills the table once, before first use.
 * TryGetConverter and TryGetValue only look names up. TryConvert also runs the converter and logs
 * any miss or parse error, and GetSupported lists the names. Scalar numbers go through Convert,
 * while array and nested-array names hand the cell, an element parser and the separators below to
 * Utilities.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace Valmevia
{
    public static class TypeReflection
    {
        /// <summary>
        /// Separators handed to Utilities for array cells: ';' between items, '&' between inner
        /// arrays, as CSVReader.Write writes them.
        /// </summary>
        internal const char kSeparatorArray = ';';
        internal const char kSeparatorArray2D = '&';
        
        /// <summary>
        /// Keys are matched with the default case-sensitive comparer, so "Int" or "FLOAT" are not
        /// found. The 38 entries fit within the initial capacity of 64.
        /// </summary>
        private static readonly Dictionary<string, ConvertStringToObject> elementType = new Dictionary<string, ConvertStringToObject>(64);

        /// <summary>
        /// Several names are aliases for one converter: int and int32, long and int64, float and
        /// single, bool and boolean. Of these, single and boolean have no array forms.
        /// </summary>
        static TypeReflection()
        {
            elementType["string"] = input => input;
            // Decimal values are read in the invariant culture, so "1.5" parses the same on every
            // machine.
            elementType["int"] = input => Convert.ToInt32(input);
            // Integer names use Convert without a culture, so they parse with the current culture.
            // An out-of-range value, such as "70000" for int16, throws OverflowException.
            elementType["int16"] = input => Convert.ToInt16(input);
            elementType["int32"] = input => Convert.ToInt32(input);
            elementType["int64"] = input => Convert.ToInt64(input);
            elementType["uint16"] = input => Convert.ToUInt16(input);
            elementType["uint32"] = input => Convert.ToUInt32(input);
            elementType["uint64"] = input => Convert.ToUInt64(input);
            elementType["long"] = input => Convert.ToInt64(input);
            elementType["float"] = input => Convert.ToSingle(input, CultureInfo.InvariantCulture);
            elementType["single"] = input => Convert.ToSingle(input, CultureInfo.InvariantCulture);
            // Convert.ToBoolean accepts "True" or "False" in any letter case, with surrounding
            // spaces allowed; "1" or "yes" throws FormatException.
            elementType["bool"] = input => Convert.ToBoolean(input);
            elementType["boolean"] = input => Convert.ToBoolean(input);
            elementType["double"] = input => Convert.ToDouble(input, CultureInfo.InvariantCulture);
            
            // Each array converter passes the cell, a parser for one element and ';' as the
            // separator; element parsing matches the scalar entry of the same name.
            elementType["int[]"] = input => Utilities.ConvertToArray<int>(input, (str) => Convert.ToInt32(str), kSeparatorArray);
            elementType["int16[]"] = input => Utilities.ConvertToArray<Int16>(input, (str) => Convert.ToInt16(str), kSeparatorArray);
            elementType["int32[]"] = input => Utilities.ConvertToArray<Int32>(input, (str) => Convert.ToInt32(str), kSeparatorArray);
            elementType["int64[]"] = input => Utilities.ConvertToArray<Int64>(input, (str) => Convert.ToInt64(str), kSeparatorArray);
            elementType["float[]"] = input => Utilities.ConvertToArray<float>(input, (str) => Convert.ToSingle(str, CultureInfo.InvariantCulture), kSeparatorArray);
            elementType["bool[]"] = input => Utilities.ConvertToArray<bool>(input, (str) => Convert.ToBoolean(str), kSeparatorArray);
            elementType["string[]"] = input => Utilities.ConvertToArray<string>(input, (str) => str, kSeparatorArray);
            elementType["uint16[]"] = input => Utilities.ConvertToArray<UInt16>(input, (str) => Convert.ToUInt16(str), kSeparatorArray);
            elementType["uint32[]"] = input => Utilities.ConvertToArray<UInt32>(input, (str) => Convert.ToUInt32(str), kSeparatorArray);
            elementType["uint64[]"] = input => Utilities.ConvertToArray<UInt64>(input, (str) => Convert.ToUInt64(str), kSeparatorArray);
            elementType["double[]"] = input => Utilities.ConvertToArray<double>(input, (str) => Convert.ToDouble(str, CultureInfo.InvariantCulture), kSeparatorArray);
            elementType["long[]"] = input => Utilities.ConvertToArray<long>(input, (str) => Convert.ToInt64(str), kSeparatorArray);

            // Nested arrays pass '&' first and ';' second, with the same element parsers as the
            // flat arrays.
            elementType["int[][]"] = input => Utilities.ConvertToArray2D<int>(input, (str) => Convert.ToInt32(str), kSeparatorArray2D, kSeparatorArray);
            elementType["int16[][]"] = input => Utilities.ConvertToArray2D<Int16>(input, (str) => Convert.ToInt16(str), kSeparatorArray2D, kSeparatorArray);
            elementType["int32[][]"] = input => Utilities.ConvertToArray2D<Int32>(input, (str) => Convert.ToInt32(str), kSeparatorArray2D, kSeparatorArray);
            elementType["int64[][]"] = input => Utilities.ConvertToArray2D<Int64>(input, (str) => Convert.ToInt64(str), kSeparatorArray2D, kSeparatorArray);
            elementType["float[][]"] = input => Utilities.ConvertToArray2D<float>(input, (str) => Convert.ToSingle(str, CultureInfo.InvariantCulture), kSeparatorArray2D, kSeparatorArray);
            elementType["bool[][]"] = input => Utilities.ConvertToArray2D<bool>(input, (str) => Convert.ToBoolean(str), kSeparatorArray2D, kSeparatorArray);
            elementType["string[][]"] = input => Utilities.ConvertToArray2D<string>(input, (str) => str, kSeparatorArray2D, kSeparatorArray);
            elementType["uint16[][]"] = input => Utilities.ConvertToArray2D<UInt16>(input, (str) => Convert.ToUInt16(str), kSeparatorArray2D, kSeparatorArray);
            elementType["uint32[][]"] = input => Utilities.ConvertToArray2D<UInt32>(input, (str) => Convert.ToUInt32(str), kSeparatorArray2D, kSeparatorArray);
            elementType["uint64[][]"] = input => Utilities.ConvertToArray2D<UInt64>(input, (str) => Convert.ToUInt64(str), kSeparatorArray2D, kSeparatorArray);
            elementType["double[][]"] = input => Utilities.ConvertToArray2D<double>(input, (str) => Convert.ToDouble(str, CultureInfo.InvariantCulture), kSeparatorArray2D, kSeparatorArray);
            elementType["long[][]"] = input => Utilities.ConvertToArray2D<long>(input, (str) => Convert.ToInt64(str), kSeparatorArray2D, kSeparatorArray);
        }
        public static ConvertStringToObject TryGetConverter(string type)
        {
            ConvertStringToObject ret;
            if (elementType.TryGetValue(type, out ret))
            {
                return ret;
            }
            // A miss returns null without logging, unlike TryConvert.
            return null;
        }
        public static bool TryGetValue(string name, out ConvertStringToObject cso)
        {
            return elementType.TryGetValue(name, out cso);
        }

        /// <summary>
        /// Returns false and logs when the name is unknown or when the converter throws, leaving
        /// ouput null in both cases. On success, ouput holds the converter's result.
        /// </summary>
        public static bool TryConvert(string name, ref string input, out object ouput)
        {
            ouput = null;
            ConvertStringToObject cso;
            if (!elementType.TryGetValue(name, out cso))
            {
                Debuger.LogErrorFormat("找不到指定类型的解析器: [{0}]", name);
                return false;
            }

            try
            {
                ouput = cso(input);
                return true;
            }
            catch (Exception ex)
            {
                Debuger.LogErrorFormat("类型解析失败: [{0}], 输入源 : [{1}], 原因: [{2}]", name, input, ex.ToString());
            }
            return false;
        }

        static string[] elementSupprtedTypes;
        /// <summary>
        /// The list is built on the first call and then cached. The table is written only in the
        /// static constructor, so the cache stays in step. The same array is handed to every
        /// caller, so writing into it changes what later calls see. Names come in Dictionary
        /// enumeration order, which is not specified.
        /// </summary>
        public static string[] GetSupported()
        {
            if (elementSupprtedTypes != null)
            {
                return elementSupprtedTypes;
            }
            elementSupprtedTypes = new string[elementType.Count];
            int i = 0;
            foreach (string key in elementType.Keys)
            {
                elementSupprtedTypes[i++] = key;
            }
            return elementSupprtedTypes;
        }
    }
}
