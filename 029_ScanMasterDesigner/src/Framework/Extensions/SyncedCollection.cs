/*
 * Keeps an ObservableCollection of converted items in step with a source ObservableCollection, so
 * position i here holds the converter's result for source item i. The constructor copies the
 * existing source items, then subscribes to the source's CollectionChanged and replays each add,
 * remove, move or replace on this collection. Since this class is itself observable, bindings to
 * it see each step. Direct edits here would shift positions away from the source's, so changes
 * must come through the source.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Collection synced with another collection by using a converter.
    /// </summary>
    /// <typeparam name="TSource">Source type.</typeparam>
    /// <typeparam name="TDestination">Destination type.</typeparam>
    public class SyncedCollection<TSource, TDestination> : ObservableCollection<TDestination>
    {
        public SyncedCollection( ObservableCollection<TSource> syncSource,
            Converter<TSource, TDestination> converter )
        {
            // Converter must be set before the copy loop and the handler below, which both call
            // it.
            Converter = converter;
            SyncSource = syncSource;

            foreach ( TSource sourceItem in syncSource )
            {
                TDestination destinationItem = Converter( sourceItem );
                Add( destinationItem );
            }

            // The handler holds a reference to this collection, so the source keeps it updated for
            // as long as the source raises events.
            syncSource.CollectionChanged += ( source, args ) =>
                {
                    switch ( args.Action )
                    {
                        case NotifyCollectionChangedAction.Add:
                            for ( int index = 0; index < args.NewItems.Count; index++ )
                            {
                                TSource newSourceItem = ( TSource ) args.NewItems[index];
                                TDestination destinationItem = Converter( newSourceItem );
                                // Inserting at NewStartingIndex plus the offset keeps source
                                // order; e.g. two items added at 5 land at 5 and 6.
                                Insert( args.NewStartingIndex + index, destinationItem );
                            }
                            break;

                        case NotifyCollectionChangedAction.Remove:
                            // remove the items in reverse order.
                            for ( int i = args.OldStartingIndex + args.OldItems.Count - 1; i >= args.OldStartingIndex;
                                i-- )
                            {
                                // Going from the highest index down keeps the lower indices valid;
                                // e.g. three items removed from 2 take positions 4, 3, then 2.
                                RemoveAt( i );
                            }
                            break;

                        case NotifyCollectionChangedAction.Reset:
                            Clear();
                            break;

                        case NotifyCollectionChangedAction.Move:
                            // try to move multiple items one at a time.
                            for ( int index = 0; index < args.OldItems.Count; index++ )
                            {
                                int oldIndex = args.OldStartingIndex + index;
                                int newIndex = args.NewStartingIndex + index;
                                Move( oldIndex, newIndex );
                            }
                            break;

                        case NotifyCollectionChangedAction.Replace:
                            for ( int index = 0; index < args.NewItems.Count; index++ )
                            {
                                // Each new item is converted and overwrites the same position, so
                                // the count stays unchanged.
                                this[args.NewStartingIndex + index] = Converter( ( TSource ) args.NewItems[index] );
                            }
                            break;

                        // Any other action lands here and
                        // throws.
                        default:
                            throw new InvalidOperationException( "Argument CollectionChanged type is invalid" );
                    }
                };
        }

        private Converter<TSource, TDestination> Converter { get; set; }
        private ObservableCollection<TSource> SyncSource { get; set; }

    }
}
