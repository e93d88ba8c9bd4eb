/*
 * Generic mutable pair struct whose constructor sets both public fields.
 */
using UnityEngine;

namespace DefineStruct {
	public struct Tuple<T1,T2> {
		public T1 first;
		public T2 second;
		public Tuple(T1 First, T2 Second) {
			first = First;
			second = Second;
		}
	}
}
