/*
 * A data holder for one wobble pattern entry: its name, file path, type text, an enum type,
 * selection and modified flags, and one slot each for a Lissajous, custom and circular pattern.
 * Every accessor only reads or writes its backing field, logging and rethrowing any exception. The
 * class keeps no link between Type, WobblePatternType and which pattern slot is filled, so callers
 * must keep them consistent. A new item starts marked as modified.
 */
using System;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Log;

namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    public class WPatternItem
    {
        string Namestr;
        string szWobbleFileName;
        string szWobbleType;
        bool bSelected;
        bool bModified;
        System.Drawing.Bitmap WavePattern;
        WobblePatternType WobbleType;
        LissajousWobblePattern WobbleLissajouspattern;
        CustomWobblePattern WobbleCustompattern;
        CircularWobblePattern WobbleCircularpattern;

        /// <summary>
        /// New items begin with IsModified true, so an entry that was never saved counts as
        /// changed, while IsSelected starts false.
        /// </summary>
        public WPatternItem()
        {
            bModified = true;
        }

        public string Name
        {
            get { try { return Namestr; } catch (Exception ex) { Log.For(this).Error("get_Name failed", ex); throw; } }
            set { try { Namestr = value; } catch (Exception ex) { Log.For(this).Error("set_Name failed", ex); throw; } }
        }

        public string WobbleFilePath
        {
            get { try { return szWobbleFileName; } catch (Exception ex) { Log.For(this).Error("get_WobbleFilePath failed", ex); throw; } }
            set { try { szWobbleFileName = value; } catch (Exception ex) { Log.For(this).Error("set_WobbleFilePath failed", ex); throw; } }
        }

        public bool IsSelected
        {
            get { try { return bSelected; } catch (Exception ex) { Log.For(this).Error("get_IsSelected failed", ex); throw; } }
            set { try { bSelected = value; } catch (Exception ex) { Log.For(this).Error("set_IsSelected failed", ex); throw; } }
        }

        public bool IsModified
        {
            get { try { return bModified; } catch (Exception ex) { Log.For(this).Error("get_IsModified failed", ex); throw; } }
            set { try { bModified = value; } catch (Exception ex) { Log.For(this).Error("set_IsModified failed", ex); throw; } }
        }

        /// <summary>
        /// Free text kept apart from WobblePatternType; setting one leaves the other unchanged.
        /// </summary>
        public string Type
        {
            get { try { return szWobbleType; } catch (Exception ex) { Log.For(this).Error("get_Type failed", ex); throw; } }
            set { try { szWobbleType = value; } catch (Exception ex) { Log.For(this).Error("set_Type failed", ex); throw; } }
        }

        public WobblePatternType WobblePatternType
        {
            get { try { return WobbleType; } catch (Exception ex) { Log.For(this).Error("get_WobblePatternType failed", ex); throw; } }
            set { try { WobbleType = value; } catch (Exception ex) { Log.For(this).Error("set_WobblePatternType failed", ex); throw; } }
        }

        /// <summary>
        /// The three pattern slots are independent: setting one neither clears the others nor
        /// changes WobblePatternType, so several slots can be filled at once, and any slot not set
        /// stays null.
        /// </summary>
        public LissajousWobblePattern LissajousWobblePattern
        {
            set { try { WobbleLissajouspattern = value; } catch (Exception ex) { Log.For(this).Error("set_LissajousWobblePattern failed", ex); throw; } }
            get { try { return WobbleLissajouspattern; } catch (Exception ex) { Log.For(this).Error("get_LissajousWobblePattern failed", ex); throw; } }
        }

        public CustomWobblePattern CustomWobblePattern
        {
            set { try { WobbleCustompattern = value; } catch (Exception ex) { Log.For(this).Error("set_CustomWobblePattern failed", ex); throw; } }
            get { try { return WobbleCustompattern; } catch (Exception ex) { Log.For(this).Error("get_CustomWobblePattern failed", ex); throw; } }
        }

        public CircularWobblePattern CircularWobblePattern
        {
            set { try { WobbleCircularpattern = value; } catch (Exception ex) { Log.For(this).Error("set_CircularWobblePattern failed", ex); throw; } }
            get { try { return WobbleCircularpattern; } catch (Exception ex) { Log.For(this).Error("get_CircularWobblePattern failed", ex); throw; } }
        }
    }
}
