/*
 * Broadcast table whose callbacks take the two values passed, in order, to Post. Type-argument
 * order matters: MessageKit<int, string> and MessageKit<string, int> are separate types with
 * separate static tables. Both are also separate from the one- and zero-parameter kits, even for
 * equal message numbers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace ZenraNia
{
	public static class MessageKit<U, V>
	{
		private static Dictionary<int, List<Action<U, V>>>observersList = new Dictionary<int, List<Action<U, V>>>();

		public static void AddObserver(int messageType, Action<U, V> handler)
		{
			List<Action<U, V>> messageTypeObserversList = null;

			if(!observersList.TryGetValue(messageType, out messageTypeObserversList))
			{
				messageTypeObserversList = new List<Action<U, V>>();
				observersList.Add(messageType, messageTypeObserversList);
			}

			// A delegate that is already in the list for this number is not added again.
			if(!messageTypeObserversList.Contains(handler))
				observersList[messageType].Add(handler);
		}

		public static void RemoveObserver(int messageType, Action<U, V> handler)
		{
			List<Action<U, V>> messageTypeObserversList = null;

			if(observersList.TryGetValue(messageType, out messageTypeObserversList))
				if(messageTypeObserversList.Contains(handler))
					messageTypeObserversList.Remove(handler);
		}

		public static void Post(int messageType, U firstParam, V secondParam)
		{
			List<Action<U, V>> messageTypeObserversList = null;

			// With nothing registered for the number, Post does nothing.
			if(observersList.TryGetValue(messageType, out messageTypeObserversList))
			{
				for(int i = messageTypeObserversList.Count - 1 ; i >= 0 ; i--)
					messageTypeObserversList[i](firstParam, secondParam);
			}
		}

		public static void ClearMessageTable(int messageType)
		{
			if(observersList.ContainsKey(messageType)) 
				observersList.Remove(messageType);
		}

		/// <summary>
		/// Empties the table for this type pair only.
		/// </summary>
		public static void ClearMessageTable()
		{
			observersList.Clear();
		}
	}
}
