/*
 * Extension methods that let a List act as a queue (add at the end, take from the front) or a
 * stack (add and take at the end), with empty and last-item checks. On an empty list, Last,
 * Dequeue and Pop return default(Type) rather than throwing.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElbeRix.Unity
{
    public static class ListHelper
    {
        public static bool IsEmpty<Type>(this ICollection< Type > list)
        {
            return list.Count <= 0;
        }

        public static Type Last<Type>(this List< Type > list)
        {
            if (list.Count <= 0)
            {
                return default(Type);
            }
            return list[list.Count - 1];
        }

        public static void Enqueue<Type>(this List<Type> list, Type obj)
        {
            list.Add(obj);
        }

        public static Type Dequeue<Type>(this List<Type> list)
        {
            if (list.Count <= 0) {
                return default(Type);
            }
            Type ret = list[0];
            // RemoveAt(0) shifts every remaining item down one slot.
            list.RemoveAt(0);
            return ret;
        }

        public static void Push<Type>(this List<Type> list, Type obj)
        {
            list.Add(obj);
        }

        public static Type Pop<Type>(this List<Type> list)
        {
            if (list.Count <= 0) {
                return default(Type);
            }
            Type ret = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return ret;
        }
    }
}
