/*
 * Extends Collection<T> with bulk appending and with removal that tolerates absent items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.Framework.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>( this Collection<T> collection, IEnumerable<T> enumerable )
        {
            foreach ( T item in enumerable )
                collection.Add( item );
        }

        public static void RemoveIfExists<T>( this Collection<T> collection, T item )
        {
            // IndexOf finds only the first equal item, so just one duplicate is removed; -1 means
            // absent and nothing happens.
            int index = collection.IndexOf( item );
            if ( index >= 0 )
                collection.RemoveAt( index );
        }
    }
}
