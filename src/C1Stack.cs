using System;
using System.Collections;

namespace C1.Win.Command
{
	/// <summary>
	/// Stack.
	/// </summary>
	public class C1Stack : ArrayList
	{
		/// <summary>
		/// Add an item to the end of the stack.
		/// </summary>
		/// <param name="o">item to be added are pushed to the stack</param>
		public void Push(Object o) { Add(o); }

		/// <summary>
		/// Retrieve last item in the stack, then remove it.
		/// </summary>
		/// <returns>last item in the stack</returns>
		public Object Pop()
		{
			int idx = Count - 1;
			Object obj = this[idx];
			// An empty stack gives index -1, so Pop throws from the ArrayList indexer instead of
			// returning null.
			RemoveAt(idx);
			return obj;
		}

		/// <summary>
		/// Retrieve last item in the stack.
		/// </summary>
		/// <returns>last item in the stack</returns>
		public Object Peek()
		{
			int idx = Count - 1;
			// Returns null when empty, but a stored null looks the same, so use IsEmpty to test
			// for emptiness.
			return (idx < 0) ? null : this[idx];
		}

		/// <summary>
		/// Gets the last item in the stack.
		/// </summary>
		public Object Top
		{
			// Shares Peek's behaviour, giving null on an empty stack.
			get { return Peek(); }
		}

		/// <summary>
		/// Gets the length of the stack (number of items).
		/// </summary>
		public int Length
		{
			get { return Count; }
		}

		/// <summary>
		/// Gets a value indicating whether there are no items in the stack.
		/// </summary>
		public bool IsEmpty
		{
			get { return Count == 0; }
		}

		/// <summary>
		/// Tests whether the given index is valid for the stack.
		/// </summary>
		/// <param name="idx">Index to test</param>
		/// <returns>True if the given index is valid, false otherwise</returns>
		public bool IsIndexInBounds(int idx)
		{
			return idx >= 0 && idx < Count;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Stack"/> class.
		/// </summary>
		public C1Stack() : base()
		{
		}
	}
}
