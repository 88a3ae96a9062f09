using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// <seealso cref="IEnumerable"/>과 <seealso cref="IEnumerable{T}"/> 형식에 대해서 연산을 수행할 수 있는 확장 메소드들을 제공합니다.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// 지정된 작업을 모든 요소에 대해 수행합니다.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// 모든 요소에서 선택한 값이 서로 같은지 확인합니다.
        /// </summary>
        public static bool AreAllSame<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector)
        {
            // Holds the first selected value. The separate flag records whether one was seen,
            // because default(TValue) may itself be a real value.
            TValue defaultValue = default(TValue);
            bool foundDefaultValue = false;

            foreach (var item in items)
            {
                var compareValue = selector(item);

                if (foundDefaultValue)
                {
                    if (!EqualityComparer<TValue>.Default.Equals(compareValue, defaultValue))
                    {
                        // Returns at the first differing value without enumerating the rest.
                        return false;
                    }
                }
                else
                {
                    defaultValue = compareValue;
                    foundDefaultValue = true;
                }
            }

            // Empty input returns false, and a single item returns true.
            return foundDefaultValue;
        }

        /// <summary>
        /// 지정된 작업을 모든 요소에 대해 수행합니다.
        /// </summary>
        public static void ForEach(this IEnumerable items, Action<object> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// 변환기를 적용하여 모든 요소를 변환합니다.
        /// </summary>
        /// <typeparam name="TSource">요소 소스의 형식</typeparam>
        /// <typeparam name="TResult">요소 결과의 형식</typeparam>
        /// <param name="items">변환을 수행할 대상</param>
        /// <param name="converter">변환을 수행할 작업</param>
        /// <returns>변환된 쿼리 가능한 요소 목록</returns>
        public static IEnumerable<TResult> Convert<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> converter)
        {
            // This is lazy: the converter runs only as the result is enumerated, once per element
            // on each pass.
            return new ConversionEnumerable<TSource, TResult>(items, converter);
        }

        /// <summary>
        /// 지정된 요소를 <see cref="Collection{T}"/>으로 변환합니다.
        /// </summary>
        public static Collection<T> ToCollection<T>(this IEnumerable<T> items)
        {
            var results = new Collection<T>();

            foreach (var item in items)
            {
                results.Add(item);
            }

            return results;
        }

        /// <summary>
        /// 요소를 대소문자 구분여부에 따라 지정된 값 포함여부를 파악합니다.
        /// </summary>
        /// <param name="items">검색 대상 요소</param>
        /// <param name="value">검색할 값</param>
        /// <param name="ignoreCase">문자열의 대소문자를 무시하도록 하는 값("true" 또는 "false")</param>
        /// <returns>검색할 값이 포함되어 있는지 여부</returns>
        public static bool Contains(this IEnumerable<string> items, string value, bool ignoreCase)
        {
            // A case-sensitive compare uses the current culture, while a case-insensitive one uses
            // the invariant culture. The same input can therefore compare differently depending on
            // the flag beyond just case.
            var type = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.CurrentCulture;

            foreach (var item in items)
            {
                // string.Compare treats two nulls as equal, so a null value matches a null item.
                if (string.Compare(item, value, type) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 요소 내부에 검색한 값이 포함되어 있는지 파악합니다.
        /// </summary>
        /// <typeparam name="T">요소의 종류</typeparam>
        /// <param name="items">요소 목록</param>
        /// <param name="value">검색할 값</param>
        /// <returns>검색할 값이 포함되어 있는지 여부</returns>
        public static bool Contains<T>(this IEnumerable<T> items, T value)
        {
            // Uses T's default equality, which is ordinal and case-sensitive for strings.
            var comparer = EqualityComparer<T>.Default;

            foreach (var item in items)
            {
                if (comparer.Equals(item, value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 제공된 형식에 대해 요소 목록의 요소가 지정한 <see cref="IEqualityComparer{T}"/>을(를) 사용할 때 같은지 확인합니다.
        /// </summary>
        /// <typeparam name="TSource">요소의 종류</typeparam>
        /// <param name="first">비교할 첫 번째 시퀀스입니다</param>
        /// <param name="second">비교할 두 번째 시퀀스입니다</param>
        /// <returns>요소 목록의 개체 수가 같고 지정된 형식의 Equals 메서드를 사용하여 상응하는 위치에서 요소를 비교할 수 있으면 <c>true</c>, 그렇지 않으면 <c>false</c></returns>
        public static bool SetEqual<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            return SetEqual<TSource>(first, second, EqualityComparer<TSource>.Default);
        }

        /// <summary>
        /// 제공된 형식에 대해 요소 목록의 요소가 지정한 <see cref="IEqualityComparer{T}"/>을(를) 사용할 때 같은지 확인합니다.
        /// </summary>
        /// <typeparam name="TSource">요소의 종류</typeparam>
        /// <param name="first">비교할 첫 번째 시퀀스입니다</param>
        /// <param name="second">비교할 두 번째 시퀀스입니다</param>
        /// <param name="comparer">요소의 형식에 대한 비교자</param>
        /// <returns>요소 목록의 개체 수가 같고 지정된 형식의 Equals 메서드를 사용하여 상응하는 위치에서 요소를 비교할 수 있으면 <c>true</c>, 그렇지 않으면 <c>false</c></returns>
        public static bool SetEqual<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second, IEqualityComparer<TSource> comparer)
        {
            // Null on either side returns false, including when both are null.
            if ((first == null) || (second == null))
            {
                return false;
            }

            // Count() may enumerate each sequence in full, so both sequences are walked more than
            // once and must support re-enumeration.
            if (first.Count() != second.Count())
            {
                return false;
            }

            // One enumerator over second is shared across all elements of first. Each element
            // scans forward from the previous match, and on reaching the end it restarts once
            // with a fresh enumerator. An element of second matches only once. A second end
            // without a match returns false.
            var e2 = second.GetEnumerator();
            var used = new HashSet<int>();
            var index = -1;

            foreach (var element in first)
            {
                var found = false;

                while (true)
                {
                    if (e2.MoveNext())
                    {
                        index += 1;

                        if (!used.Contains(index) && comparer.Equals(element, e2.Current))
                        {
                            used.Add(index);
                            break;
                        }
                    }
                    else
                    {
                        if (found)
                        {
                            return false;
                        }

                        e2.Dispose();
                        e2 = second.GetEnumerator();
                        index = -1;
                        found = true;
                    }
                }
            }

            e2.Dispose();
            return second.All(b => first.Contains(b, comparer));
        }

        /// <summary>
        /// 개별 요소 값들을 모두 결합합니다.
        /// </summary>
        /// <param name="items">결합을 수행할 검색 대상</param>
        /// <param name="combinePart">결합 기호</param>
        /// <returns>결과 문자열</returns>
        public static string Combine(this IEnumerable<string> items, string combinePart)
        {
            var result = string.Empty;

            // The items are materialized once so the last one can be appended without a trailing
            // separator. For example, ["a","b","c"] with ", " gives "a, b, c", and an empty input
            // gives "".
            var texts = items.ToList();

            for (var i = 0; i < texts.Count - 1; i += 1)
            {
                result += texts[i];
                result += combinePart;
            }

            if (texts.Count > 0)
            {
                result += texts[texts.Count - 1];
            }

            return result;
        }

        /// <summary>
        /// 변환기를 적용하여 요소를 차례로 변환하는 열거자를 제공합니다.
        /// </summary>
        /// <typeparam name="TSource">요소 소스의 형식</typeparam>
        /// <typeparam name="TResult">요소 결과의 형식</typeparam>
        private class ConversionEnumerable<TSource, TResult> : IEnumerable<TResult>, IEnumerator<TResult>
        {
            /// <summary>
            /// This type is both the sequence and its own enumerator. GetEnumerator always returns
            /// a fresh instance, so separate passes do not share state.
            /// </summary>
            private IEnumerable<TSource> source;
            private IEnumerator<TSource> enumerator;
            private Func<TSource, TResult> converter;
            private TResult current;

            public ConversionEnumerable(IEnumerable<TSource> source, Func<TSource, TResult> converter)
            {
                this.source = source;
                this.converter = converter;
            }

            public TResult Current
            {
                get
                {
                    return current;
                }

                private set
                {
                    current = value;
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // The source enumerator is opened lazily on the first MoveNext.
                if (enumerator == null)
                {
                    enumerator = source.GetEnumerator();
                }

                if (enumerator.MoveNext())
                {
                    // Current keeps the last converted value after MoveNext returns false.
                    Current = converter(enumerator.Current);
                    return true;
                }

                return false;
            }

            public void Dispose()
            {
            }

            public void Reset()
            {
                enumerator.Reset();
            }

            public IEnumerator GetEnumerator()
            {
                return new ConversionEnumerable<TSource, TResult>(source, converter);
            }

            IEnumerator<TResult> IEnumerable<TResult>.GetEnumerator()
            {
                return new ConversionEnumerable<TSource, TResult>(source, converter);
            }
        }
    }
}
