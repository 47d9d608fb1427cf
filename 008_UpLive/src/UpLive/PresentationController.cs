/*
 * Drives a drill-down through sales filters as a static state machine. CurrentState walks through
 * a sequence that depends on the logged-in user's permission, and the id picked at each level is
 * stored in the matching nullable filter field. Callers record a choice with SetFilter while at a
 * level, then call NextState, which advances and passes all five filters to SaleController.Filter.
 * GetTypeByPresentationState reports which database entity lists the choices for the current
 * level. All state lives in shared static fields, so Clear must run to start a fresh session at
 * Initial with no filters.
 */
using UpLive.Business.Core.Login;
using UpLive.Business.Core.Sale;
using System;
using System.Collections.Generic;
using MiviTec.Database;

namespace UpLive
{
    public static class PresentationController
    {
        public enum PresentationState { Initial, Region, Ddd, Supervisor, Promoter, SubProduct, Sale };
        /// <summary>
        /// Null means no filter at that level; SetFilter fills only the one matching CurrentState.
        /// </summary>
        public static int? Ddd, Region, SubProduct, Promoter, Supervisor;
        public static string Title;
        /// <summary>
        /// Managers pass every level; in all three sequences SubProduct comes before Promoter, and
        /// Sale is last.
        /// </summary>
        public static List<PresentationState> ManagerStateSequence = new List<PresentationState> { PresentationState.Initial, PresentationState.Region, PresentationState.Ddd, PresentationState.Supervisor, PresentationState.SubProduct, PresentationState.Promoter, PresentationState.Sale };
        public static List<PresentationState> SupervisorStateSequence = new List<PresentationState> { PresentationState.Initial, PresentationState.SubProduct, PresentationState.Promoter, PresentationState.Sale };
        public static List<PresentationState> PromoterStateSequence = new List<PresentationState> { PresentationState.Initial, PresentationState.SubProduct, PresentationState.Sale };
        public static PresentationState CurrentState;

        /// <summary>
        /// Nulls the filter tied to the given level; Initial and Sale have no filter and fall
        /// through untouched.
        /// </summary>
        public static void ClearFilter(PresentationState state)
        {
            switch (state)
            {
                case PresentationState.Region:
                    Region = null;
                    break;
                case PresentationState.Ddd:
                    Ddd = null;
                    break;
                case PresentationState.Supervisor:
                    Supervisor = null;
                    break;
                case PresentationState.Promoter:
                    Promoter = null;
                    break;
                case PresentationState.SubProduct:
                    SubProduct = null;
                    break;
            }
        }

        public static void Clear()
        {
            Title = string.Empty;
            CurrentState = PresentationState.Initial;
            Supervisor = Promoter = SubProduct = Region = Ddd = null;
        }

        public static void NextState()
        {
            var ListState = GetUserStateSequence();
            // If the permission matches no sequence, or CurrentState is not in it, index is -1 and
            // the state does not move.
            int index = ListState?.IndexOf(CurrentState) ?? -1;

            // At the last entry the state stays put. For example, a promoter at SubProduct (index
            // 1 of 3) moves to Sale and stays there on later calls.
            if (index >= 0 && index < (ListState.Count - 1))
            {
                CurrentState = ListState[++index];
            }

            // Runs even when the state did not change, so a call at Sale just reapplies the
            // current filters.
            SaleController.Filter(Region, Ddd, Supervisor, Promoter, SubProduct);
        }

        /// <summary>
        /// The id lands in the field of the level that is current now. It must be called before
        /// NextState, or it would fill the next level's field.
        /// </summary>
        public static void SetFilter(int id)
        {
            switch (CurrentState)
            {
                case PresentationState.Region:
                    Region = id;
                    break;
                case PresentationState.Ddd:
                    Ddd = id;
                    break;
                case PresentationState.Supervisor:
                    Supervisor = id;
                    break;
                case PresentationState.Promoter:
                    Promoter = id;
                    break;
                case PresentationState.SubProduct:
                    SubProduct = id;
                    break;
            }
        }

        /// <summary>
        /// Any other permission gives null, which leaves NextState unable to advance.
        /// </summary>
        private static List<PresentationState> GetUserStateSequence()
        {
            switch (LoginController.Permission)
            {
                case LoginController.Permissions.Promoter:
                    return PromoterStateSequence;
                case LoginController.Permissions.Supervisor:
                    return SupervisorStateSequence;
                case LoginController.Permissions.Manager:
                    return ManagerStateSequence;
            }
            return null;
        }

        /// <summary>
        /// Supervisor and Promoter both pick from users, and Ddd picks from cities. Initial and
        /// Sale give null.
        /// </summary>
        public static Type GetTypeByPresentationState()
        {
            switch (CurrentState)
            {
                case PresentationState.Region:
                    return typeof(MiviTec.Database.reg_region);
                case PresentationState.Ddd:
                    return typeof(MiviTec.Database.cty_city);
                case PresentationState.Supervisor:
                    return typeof(MiviTec.Database.usr_user);
                case PresentationState.Promoter:
                    return typeof(MiviTec.Database.usr_user);
                case PresentationState.SubProduct:
                    return typeof(MiviTec.Database.sbp_subproduct);
            }
            return null;
        }
    }
}
