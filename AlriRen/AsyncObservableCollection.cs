using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace AlriRen
{
    public class AsyncObservableCollection<T>: ObservableCollection<T>
    {
        /// <summary>
        /// The field initializer runs in the constructor, so the creating thread's context is the
        /// one notices go back to.
        /// </summary>
        private SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        public AsyncObservableCollection()
        {
        }

        public AsyncObservableCollection(IEnumerable<T> list)
            : base(list)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            try 
            { 
                if (_synchronizationContext == null || SynchronizationContext.Current == _synchronizationContext)
                {
                    // Execute the CollectionChanged event on the current thread
                    RaiseCollectionChanged(e);
                }
                else
                {
                    // Send the CollectionChanged event to the creator thread and wait for it, so
                    // that the list does not change again before the notice is handled
                    _synchronizationContext.Send(RaiseCollectionChanged, e);
                }
            }
            catch (Exception ex)
            { 
                ex.ToString(); 
            }
        }

        private void RaiseCollectionChanged(object param)
        {
            try 
            { 
                // Send passes its state as object, so the arguments are cast back here.
                base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param); 
            }
            catch (Exception ex)
            { 
                ex.ToString(); 
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (_synchronizationContext == null || SynchronizationContext.Current == _synchronizationContext)
                {
                    // Execute the PropertyChanged event on the current thread
                    RaisePropertyChanged(e);
                }
                else
                {
                    // Post the PropertyChanged event on the creator thread
                    _synchronizationContext.Post(RaisePropertyChanged, e);
                }
            }
            catch(Exception ex)
            { 
                ex.ToString(); 
            }
        }

        private void RaisePropertyChanged(object param)
        {
            try 
            { 
                base.OnPropertyChanged((PropertyChangedEventArgs)param); 
            }
            catch (Exception ex)
            { 
                ex.ToString(); 
            } 
        }
        
        // Extended
        public void RemoveRange(int index, int count)
        {
            // A zero or negative count passes this check and removes nothing, but the notice below
            // is still raised.
            if (index < 0 || index > Count || index + count > Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            for (int i = 0; i < count; i++)
            {
                // Items.RemoveAt skips RemoveItem, so no per-item notice is raised and one notice
                // follows the loop. Each removal shifts later items down, so index 2 with count 3
                // on six items removes the original positions 2, 3 and 4.
                Items.RemoveAt(index);
            }
            
            // One Reset notice, since views take no multi-item Remove.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
