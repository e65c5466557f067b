#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
   /// <summary>
   /// Specifies hold periods for topics, servers and items.
   /// </summary>
   [TypeConverter(typeof(ExpandableObjectConverter))]
   public sealed class EasyDAClientHoldPeriods : IDisposable
   {
      #region Dispose method

      // We do not need to take care of unmanaged memory here (whoever allocates and deallocates the mode structure);
      // we just null the pointer.
      private unsafe void InnerDispose()
      {
         // A second Dispose reaches this check instead of returning quietly, because the pointer
         // is already null.
         if (m_pInnerMode == null)
         {
            Module1.AfxThrowInvalidArgException();
         }

         // Only the pointer is dropped. After this, every property accessor fails its null check.
         m_pInnerMode = null;
      }

      #endregion

      #region Private fields

      /// <summary>
      /// The mode structure is owned elsewhere. This object only holds the pointer, so the
      /// structure has to stay valid until Dispose.
      /// </summary>
      private unsafe CEDAMode* m_pInnerMode;

      #endregion

      #region Internal constructor and other internal members

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="pInnerMode">Pointer to the CEDAMode structure to wrap in this instance.</param>
      [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
      internal unsafe EasyDAClientHoldPeriods(CEDAMode* pInnerMode)
      {
         m_pInnerMode = pInnerMode;
         // A null pointer is rejected here, so each property's null check only trips after
         // Dispose.
         if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
      }

      #endregion

      #region Public members

      /// <summary>
      /// Hold period for topics in Read mode, nonnegative.
      /// </summary>
      public unsafe int TopicRead
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            // All hold periods are in the settings block at byte offset 32 of the mode structure.
            // Every accessor in both classes uses this same offset.
            return (int)Module1.CEDAModeSettings_GetTopicReadHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
         }

         set
         {
            // The range is checked before the disposed check, so a negative value reports
            // ArgumentOutOfRangeException even on a disposed instance.
            if (value < 0)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            // The cast keeps the number unchanged because the value is already nonnegative; for
            // example, 5000 is stored as 5000u.
            Module1.CEDAModeSettings_SetTopicReadHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (uint)value);
         }
      }

      /// <summary>
      /// Hold period for topics in Write mode, nonnegative.
      /// </summary>
      public unsafe int TopicWrite
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            return (int)Module1.CEDAModeSettings_GetTopicWriteHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
         }

         set
         {
            if (value < 0)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            Module1.CEDAModeSettings_SetTopicWriteHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (uint)value);
         }
      }

      /// <summary>
      /// Hold period for servers, nonnegative.
      /// </summary>
      public unsafe int ServerDetach
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            return (int)Module1.CEDAModeSettings_GetServerDetachHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
         }

         set
         {
            if (value < 0)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            Module1.CEDAModeSettings_SetServerDetachHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (uint)value);
         }
      }

      /// <summary>
      /// Hold period for items, nonnegative.
      /// </summary>
      public unsafe int ItemDetach
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            return (int)Module1.CEDAModeSettings_GetItemDetachHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
         }

         set
         {
            if (value < 0)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            Module1.CEDAModeSettings_SetItemDetachHold((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (uint)value);
         }
      }

      #endregion

      #region IDisposable Members

      protected void Dispose(bool disposing)
      {
         // With disposing false nothing happens. There is no native memory to release here.
         if (disposing)
            InnerDispose();
      }

      /// <summary>
      /// Releases all the resources used by this object.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      #endregion
   }
}
