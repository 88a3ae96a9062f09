/*
 * Records one edit of a laser variable as an immutable snapshot: the new value, the old value and
 * the kind of action, all fixed by the constructor. Every property reads or writes a backing field
 * inside a try block whose handler passes the exception and this instance to ZWK, then rethrows.
 */
using A;
using ScanMaster.Data.Laser;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer {
    public class LaserVariableEditActionData {
        /// <summary>
        /// No null checks are made, so either variable may be stored as null, for example when one
        /// side of the edit has no value.
        /// </summary>
        public LaserVariableEditActionData(LaserVariable newLaserProfile, LaserVariable oldProfile, LaserVariableEditAction action) {
            NewLaserVariable = newLaserProfile;
            OldLaserVariable = oldProfile;
            Action = action;
        }

        public LaserVariable NewLaserVariable {
            get {
                try {
                    return newLaserVariable;
                } catch (Exception E0) {
                    ZWK.A(E0, this);
                    // A bare throw rethrows the same exception with its stack trace intact after
                    // ZWK.A has been called.
                    throw;
                }
            }
            private set {
                try {
                    newLaserVariable = value;
                } catch (Exception E2) {
                    // The setter also passes the value being assigned to ZWK.D.
                    ZWK.D(E2, this, value);
                    throw;
                }
            }
        }

        LaserVariable newLaserVariable;

        public LaserVariable OldLaserVariable {
            get {
                try {
                    return oldLaserVariable;
                } catch (Exception E0) {
                    ZWK.A(E0, this);
                    throw;
                }
            }
            private set {
                try {
                    oldLaserVariable = value;
                } catch (Exception E2) {
                    ZWK.D(E2, this, value);
                    throw;
                }
            }
        }

        LaserVariable oldLaserVariable;

        public LaserVariableEditAction Action {
            get {
                try {
                    return action;
                } catch (Exception E0) {
                    ZWK.A(E0, this);
                    throw;
                }
            }
            // The setter is private, and only the constructor assigns it.
            private set {
                try {
                    action = value;
                } catch (Exception E2) {
                    ZWK.D(E2, this, value);
                    throw;
                }
            }
        }

        LaserVariableEditAction action;
    }
}
