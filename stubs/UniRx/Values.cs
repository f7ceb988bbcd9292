// Stand-in for UniRx's value types (UniRx not available): Unit, Pair<T> (from Pairwise) and Timestamped<T>.
using System;
using System.Collections.Generic;

namespace UniRx {
	[Serializable]
	public struct Unit : IEquatable<Unit> {
		public static Unit Default { get { return default(Unit); } }
		public bool Equals(Unit other) { return true; }
		public override bool Equals(object obj) { return obj is Unit; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return "()"; }
		public static bool operator ==(Unit a, Unit b) { return true; }
		public static bool operator !=(Unit a, Unit b) { return false; }
	}

	[Serializable]
	public struct Pair<T> : IEquatable<Pair<T>> {
		readonly T previous;
		readonly T current;
		public T Previous { get { return previous; } }
		public T Current { get { return current; } }

		public Pair(T previous, T current) {
			this.previous = previous;
			this.current = current;
		}

		public bool Equals(Pair<T> other) {
			var comparer = EqualityComparer<T>.Default;
			return comparer.Equals(previous, other.previous) && comparer.Equals(current, other.current);
		}
		public override bool Equals(object obj) { return obj is Pair<T> p && Equals(p); }
		public override int GetHashCode() { return HashCode.Combine(previous, current); }
		public override string ToString() { return string.Format("({0}, {1})", previous, current); }
	}

	[Serializable]
	public struct Timestamped<T> {
		public T Value { get; }
		public DateTimeOffset Timestamp { get; }

		public Timestamped(T value, DateTimeOffset timestamp) {
			Value = value;
			Timestamp = timestamp;
		}
		public override string ToString() { return string.Format("{0}@{1}", Value, Timestamp); }
	}
}
