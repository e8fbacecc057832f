using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings
{
    /// <summary>
    /// One-way binding from several sources: the converter gets the sources' values as an
    /// object[] (each already through its own binding's converter) and gives the destination
    /// value. Any source change updates the destination.
    /// </summary>
    public class MultiBinding<T> : INotifyPropertyChanged, IDisposable
    {
        private readonly List<Binding<object>> _sources = new List<Binding<object>>();
        private readonly Binding<T> _binding;

        private MultiBinding()
        {
            _binding = Binding<T>.Create().FromSource(this, nameof(Values)).OneWay();
        }

        public static MultiBinding<T> Create()
        {
            return new MultiBinding<T>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The current values of the sources, in the order they were added.
        /// </summary>
        public object[] Values
        {
            get { return _sources.Select(s => s.SourceValue).ToArray(); }
        }

        #region Fluent configuration

        /// <summary>
        /// Adds a source: a binding with only its source set.
        /// </summary>
        public MultiBinding<T> WithSource(Binding<object> source)
        {
            _sources.Add(source);
            return this;
        }

        public MultiBinding<T> WithConverter(IValueConverter<T> converter)
        {
            _binding.WithConverter(converter);
            return this;
        }

        public MultiBinding<T> ToDestination(object obj, string propName)
        {
            _binding.ToDestination(obj, propName);
            return this;
        }

        public MultiBinding<T> ToDestination<TDest, TProp>(TDest obj, Expression<Func<TDest, TProp>> property)
        {
            _binding.ToDestination(obj, PropertyPath.FromExpression(property));
            return this;
        }

        /// <summary>
        /// A multi binding is always one-way; kept for symmetry with Binding.
        /// </summary>
        public MultiBinding<T> OneWay()
        {
            return this;
        }

        public MultiBinding<T> OnMainThread()
        {
            _binding.OnMainThread();
            return this;
        }

        public MultiBinding<T> WithDestinationChangeTrigger(Action<T> trigger)
        {
            _binding.WithDestinationChangeTrigger(trigger);
            return this;
        }

        #endregion

        public MultiBinding<T> Bind()
        {
            foreach (Binding<object> source in _sources)
            {
                source.BindSource(SourceChanged);
            }
            _binding.Bind();
            return this;
        }

        private void SourceChanged(object sender, EventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
        }

        #region IDisposable implementation

        public void Dispose()
        {
            _binding.Dispose();
            foreach (Binding<object> source in _sources)
            {
                source.Dispose();
            }
        }

        #endregion
    }
}
