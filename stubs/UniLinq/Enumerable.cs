// Stand-in for UniLinq, the engine-safe copy of LINQ to Objects: the operators the scripts call, handed on to System.Linq.
using System;
using System.Collections;
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace UniLinq
{
    /// <summary>
    /// This interface declares no members, unlike System.Linq's IOrderedEnumerable, which declares
    /// CreateOrderedEnumerable for ThenBy. Here it only types what OrderBy returns, and Ordered
    /// just wraps System.Linq's sorted sequence.
    /// </summary>
    public interface IOrderedEnumerable<T> : IEnumerable<T>
    {
    }

    public static class Enumerable
    {
        sealed class Ordered<T> : IOrderedEnumerable<T>
        {
            readonly IEnumerable<T> inner;
            public Ordered(IEnumerable<T> inner) { this.inner = inner; }
            public IEnumerator<T> GetEnumerator() { return inner.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return inner.GetEnumerator(); }
        }

        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.All(source, predicate); }
        public static IEnumerable<T> Cast<T>(this IEnumerable source) { return Linq.Cast<T>(source); }
        public static bool Contains<T>(this IEnumerable<T> source, T value) { return Linq.Contains(source, value); }
        public static int Count<T>(this IEnumerable<T> source) { return Linq.Count(source); }
        public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.Count(source, predicate); }
        public static T First<T>(this IEnumerable<T> source) { return Linq.First(source); }
        public static IEnumerable<T> Intersect<T>(this IEnumerable<T> first, IEnumerable<T> second) { return Linq.Intersect(first, second); }
        public static T Last<T>(this IEnumerable<T> source) { return Linq.Last(source); }
        public static float Max(this IEnumerable<float> source) { return Linq.Max(source); }
        public static float Min(this IEnumerable<float> source) { return Linq.Min(source); }

        public static IOrderedEnumerable<T> OrderBy<T, K>(this IEnumerable<T> source, Func<T, K> keySelector)
        {
            return new Ordered<T>(Linq.OrderBy(source, keySelector));
        }

        public static IEnumerable<R> Select<T, R>(this IEnumerable<T> source, Func<T, R> selector) { return Linq.Select(source, selector); }
        public static IEnumerable<R> Select<T, R>(this IEnumerable<T> source, Func<T, int, R> selector) { return Linq.Select(source, selector); }
        public static T[] ToArray<T>(this IEnumerable<T> source) { return Linq.ToArray(source); }
        public static List<T> ToList<T>(this IEnumerable<T> source) { return Linq.ToList(source); }
        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.Where(source, predicate); }
    }
}
