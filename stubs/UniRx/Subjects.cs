// Stand-in for UniRx's subjects and reactive properties (UniRx not available): Subject, BehaviorSubject and
// ReplaySubject wrap System.Reactive's; ReactiveProperty<T> (and the Bool/Vector3 variants) notify on change and
// hand the current value to each new subscriber.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Subjects;

namespace UniRx {
	public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable {
		readonly Rx.Subject<T> inner = new Rx.Subject<T>();
		public bool HasObservers { get { return inner.HasObservers; } }
		public void OnNext(T value) { inner.OnNext(value); }
		public void OnError(Exception error) { inner.OnError(error); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
		public void Dispose() { inner.Dispose(); }
	}

	public class BehaviorSubject<T> : IObserver<T>, IObservable<T>, IDisposable {
		readonly Rx.BehaviorSubject<T> inner;
		public BehaviorSubject(T defaultValue) { inner = new Rx.BehaviorSubject<T>(defaultValue); }
		public T Value { get { return inner.Value; } }
		public void OnNext(T value) { inner.OnNext(value); }
		public void OnError(Exception error) { inner.OnError(error); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
		public void Dispose() { inner.Dispose(); }
	}

	/// <summary>
	/// Only the unbounded form; UniRx's ReplaySubject also takes a buffer size or a time window.
	/// </summary>
	public class ReplaySubject<T> : IObserver<T>, IObservable<T>, IDisposable {
		readonly Rx.ReplaySubject<T> inner = new Rx.ReplaySubject<T>();
		public void OnNext(T value) { inner.OnNext(value); }
		public void OnError(Exception error) { inner.OnError(error); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
		public void Dispose() { inner.Dispose(); }
	}

	public interface IReadOnlyReactiveProperty<T> : IObservable<T> {
		T Value { get; }
		bool HasValue { get; }
	}

	// Base of src/UniRx/IReactiveCollection.cs.
	public interface IReadOnlyReactiveCollection<T> : IEnumerable<T> {
		int Count { get; }
		T this[int index] { get; }
	}

	public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable {
		readonly Rx.BehaviorSubject<T> subject;

		public ReactiveProperty() : this(default(T)) { }
		public ReactiveProperty(T initialValue) { subject = new Rx.BehaviorSubject<T>(initialValue); }

		public bool HasValue { get { return true; } }

		// Setting an equal value notifies nobody.
		public T Value {
			get { return subject.Value; }
			set { if (!EqualityComparer<T>.Default.Equals(subject.Value, value)) subject.OnNext(value); }
		}

		public void SetValueAndForceNotify(T value) { subject.OnNext(value); }

		// The subscriber gets the current value at once, then every change.
		public IDisposable Subscribe(IObserver<T> observer) { return subject.Subscribe(observer); }

		// Completes the subscribers; Value stays readable.
		public void Dispose() { subject.OnCompleted(); }

		public override string ToString() { var v = subject.Value; return v == null ? "(null)" : v.ToString(); }
	}

	public class BoolReactiveProperty : ReactiveProperty<bool> {
		public BoolReactiveProperty() { }
		public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
	}

	public class Vector3ReactiveProperty : ReactiveProperty<Vector3> {
		public Vector3ReactiveProperty() { }
		public Vector3ReactiveProperty(Vector3 initialValue) : base(initialValue) { }
	}
}
