/*
 * Keeps a page count and a selected page number in the base class's property store, read and
 * written through lambdas that name each property. The constructor stores both values, then raises
 * a change notice only for the total.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace A{
internal class PageNavigationViewModel : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase{public PageNavigationViewModel(int totalNumberOfPages)
      {
        // The starting page comes from ROK.A(90995), not from the constructor argument.
        SelectedPageNumber = ROK.A(90995);
        TotalNumberOfPages = totalNumberOfPages;
        RaisePropertyChanged(() => TotalNumberOfPages);
      }
      public int TotalNumberOfPages
      {
        get
        {
          try
          {
            // The lambda names the property, and that name keys its entry in the store.
            return GetFromStore<int>(() => TotalNumberOfPages);
          }
          catch (Exception ex)
          {
            QPK.A(ex, this);
            // The exception goes to QPK.A with this view model, then is rethrown unchanged.
            throw;
          }
        }
        set
        {
          try
          {
            SetToStore<int>(() => TotalNumberOfPages, value);
          }
          catch (Exception ex)
          {
            // The rejected value also goes to QPK.D before the rethrow.
            QPK.D(ex, this, (object) value);
            throw;
          }
        }
      }
      public int SelectedPageNumber
      {
        get
        {
          try
          {
            return GetFromStore<int>(() => SelectedPageNumber);
          }
          catch (Exception ex)
          {
            QPK.A(ex, this);
            throw;
          }
        }
        set
        {
          try
          {
            SetToStore<int>(() => SelectedPageNumber, value);
          }
          catch (Exception ex)
          {
            QPK.D(ex, this, (object) value);
            throw;
          }
        }
      }
    }
}
