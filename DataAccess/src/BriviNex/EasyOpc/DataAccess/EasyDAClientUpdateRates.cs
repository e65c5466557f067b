#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
   /// <summary>
   /// Specifies rates for automatic reads and writes.
   /// </summary>
   [TypeConverter(typeof(ExpandableObjectConverter))]
   public sealed class EasyDAClientUpdateRates : IDisposable
   {
      #region Dispose method

      // We do not need to take care of unmanaged memory here (whoever allocates and deallocates the mode structure);
      // we just null the pointer.
      private unsafe void InnerDispose()
      {
         // A second Dispose reaches this null check instead of returning quietly.
         if (m_pInnerMode == null)
         {
            Module1.AfxThrowInvalidArgException();
         }

         m_pInnerMode = null;
      }

      #endregion

      #region Private fields

      private unsafe CEDAMode* m_pInnerMode;

      #endregion

      #region Internal constructor and other internal members

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="pInnerMode">Pointer to the CEDAMode structure to wrap in this instance.</param>
      [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
      internal unsafe EasyDAClientUpdateRates(CEDAMode* pInnerMode)
      {
         m_pInnerMode = pInnerMode;
         if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
      }

      #endregion

      #region Public members

      /// <summary>
      /// Automatic read rate.
      /// </summary>
      /// <remarks>
      /// This value is positive; the value of -1 is used to represent an infinite period.
      /// </remarks>
      public unsafe int ReadAutomatic
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            uint nRate;
            // The read rate is kept as two settings, and the getter reports the larger one. The
            // setter writes both with the same value, so setting 1000 reads back 1000.
            if (Module1.CEDAModeSettings_GetAutomaticReadRate((CEDAModeSettings*)((byte*)m_pInnerMode + 32)) > Module1.CEDAModeSettings_GetAutomaticReadRate2((CEDAModeSettings*)((byte*)m_pInnerMode + 32)))
               nRate = Module1.CEDAModeSettings_GetAutomaticReadRate((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
            else
               nRate = Module1.CEDAModeSettings_GetAutomaticReadRate2((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
            // uint.MaxValue marks an infinite period and maps back to -1. Being the largest uint,
            // it wins the comparison above, so if either setting is infinite the result is -1.
            return (nRate == uint.MaxValue) ? -1 : (int)nRate;
         }

         set
         {
            // Zero and negatives other than -1 are rejected. The range check runs before the
            // disposed check.
            if (value <= 0 && value != -1)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            // -1 is stored as uint.MaxValue (4294967295). Both settings are written together so
            // that the getter's maximum matches the value set.
            Module1.CEDAModeSettings_SetAutomaticReadRate((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (value == -1) ? uint.MaxValue : (uint)value);
            Module1.CEDAModeSettings_SetAutomaticReadRate2((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (value == -1) ? uint.MaxValue : (uint)value);
         }
      }

      /// <summary>
      /// Automatic write rate.
      /// </summary>
      /// <remarks>
      /// This value is positive; the value of -1 is used to represent an infinite period.
      /// </remarks>
      public unsafe int WriteAutomatic
      {
         get
         {
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            uint nRate = Module1.CEDAModeSettings_GetAutomaticWriteRate((CEDAModeSettings*)((byte*)m_pInnerMode + 32));
            // This uses the same mapping as ReadAutomatic: uint.MaxValue reads back as -1.
            return (nRate == uint.MaxValue) ? -1 : (int)nRate;
         }

         set
         {
            if (value <= 0 && value != -1)
               throw new ArgumentOutOfRangeException("value");
            if (m_pInnerMode == null) Module1.AfxThrowInvalidArgException();
            Module1.CEDAModeSettings_SetAutomaticWriteRate((CEDAModeSettings*)((byte*)m_pInnerMode + 32), (value == -1) ? uint.MaxValue : (uint)value);
         }
      }

      #endregion

      #region IDisposable Members

      protected void Dispose(bool disposing)
      {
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
