/*
 * Works like the parameterless kit, except that each callback receives the one value of type U
 * passed to Post. Each closed type has its own static table, so a number posted through
 * MessageKit<int> never reaches handlers registered on MessageKit<string>.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace ZenraNia
{
	public static class MessageKit<U>
	{
		private static Dictionary<int, List<Action<U>>>observersList = new Dictionary<int, List<Action<U>>>();

		public static void AddObserver(int messageType, Action<U> handler)
		{
			List<Action<U>> messageTypeObserversList = null;

			if(!observersList.TryGetValue(messageType, out messageTypeObserversList))
			{
				messageTypeObserversList = new List<Action<U>>();
				observersList.Add(messageType, messageTypeObserversList);
			}

			if(!messageTypeObserversList.Contains(handler))
				observersList[messageType].Add(handler);
		}

		public static void RemoveObserver(int messageType, Action<U> handler)
		{
			List<Action<U>> messageTypeObserversList = null;

			if(observersList.TryGetValue(messageType, out messageTypeObserversList))
				if(messageTypeObserversList.Contains(handler))
					messageTypeObserversList.Remove(handler);
		}

		public static void Post(int messageType, U param)
		{
			List<Action<U>> messageTypeObserversList = null;

			// Runs the latest handler first; a handler that unregisters itself during the call
			// does not make the loop skip another.
			if(observersList.TryGetValue(messageType, out messageTypeObserversList))
				for(int i = messageTypeObserversList.Count - 1 ; i >= 0 ; i--)
					messageTypeObserversList[i](param);
		}

		public static void ClearMessageTable(int messageType)
		{
			// Drops every handler for that number in this U only; other type arguments and the
			// other kits keep theirs.
			if(observersList.ContainsKey(messageType)) 
				observersList.Remove(messageType);
		}

		public static void ClearMessageTable()
		{
			observersList.Clear();
		}
	}
}
