/*
 * Defines the tower's floors and keeps, in one shared Tower object, the launch mode, the floor to
 * start on, a status for each floor and a seasonal look picked from the current month. Floor
 * values index the status array. The constructor marks every floor Normal, and
 * InitializeFloorStatuses rebuilds the statuses from stored play times and new-arrival flags.
 * GetFreeMovieModel picks the movie to offer for free and copies its details into a preview.
 */
using System;
using System.Collections.Generic;

namespace Models.Main {
    abstract public class Base {}

    public class Tower : Base {
        /// <summary>
        /// Must equal the number of Floor values (eight, from Roof to LunchPlate), because statuses
        /// are indexed by (int)Floor.
        /// </summary>
        public static readonly int FLOOR_AMOUNT = 8;
        private static readonly float DURATION_OF_SLEEP_FLOOR_STATUS = 2.592e+6f; // 30日(60 * 60 * 24 * 30)

        /// <summary>
        /// Play has the same value as OpeningMovie, so the two compare equal and cannot both be
        /// case labels in one switch.
        /// </summary>
        public enum LaunchMode {
            OpeningMovie,
            Tower,
            Play = OpeningMovie,    // the cold start, as the Download container checks it
        }
        public enum Floor {
            Roof, Movie, FreeMovie, Cake, Ice, CookieHouse, Setting, LunchPlate
        }
        public enum OverviewType{
            Normal,
            CherryBlossom,
            Summer,
            Halloween,
            Xmas
        }
        public enum FloorStatus{
            /// <summary>
            /// In this class, Nothing is used only as the starting value of debugFloorStatus; the
            /// status array holds Normal, NewArrival or Sleep.
            /// </summary>
            Nothing = -1,
            Normal,
            NewArrival,
            Sleep
        }
        private Tower.FloorStatus _debugFloorStatus = Tower.FloorStatus.Nothing;
        private Tower.LaunchMode _launchMode;
        private Floor _launchFloor;
        private Tower.FloorStatus[] _floorStatuses;
        private Tower.OverviewType _overviewType;
        private string _selectFloorName;

        private static Tower _instance;

        /// <summary>
        /// Sets the launch defaults, allocates eight statuses that are all Normal, and fixes
        /// overviewType from today's month; this class never recomputes the season.
        /// </summary>
        private Tower() {
            launchMode = LaunchMode.OpeningMovie;
            launchFloor = Floor.Movie;
            floorStatuses = new FloorStatus[FLOOR_AMOUNT];
            UpdateFloorStatusesOnlyNormal();
            overviewType = GetCurrentOverviewType();
        }

        public Tower.LaunchMode launchMode {
            get { 
                return _launchMode;
            }
            set{
                if(_launchMode != value){
                    _launchMode = value;
                }
            }
        }
        public Floor launchFloor {
            get { 
                return _launchFloor;
            }
            set{
                if(_launchFloor != value){
                    _launchFloor = value;
                }
            }
        }
        /// <summary>
        /// The getter returns the live array, so writes through it change the tower's state; the
        /// setter replaces the whole array.
        /// </summary>
        public FloorStatus[] floorStatuses {
            get { 
                return _floorStatuses;
            }
            set{
                if(_floorStatuses != value){
                    _floorStatuses = value;
                }
            }
        }
        public OverviewType overviewType{
            get{
                return _overviewType;
            }
            set{
                if(_overviewType != value){
                    _overviewType = value;
                }
            }
        }

        public string selectFloorName {
            get {
                return _selectFloorName;
            }
            set {
                _selectFloorName = value;
            }
        }

        public Tower.FloorStatus debugFloorStatus{
            get{
                return _debugFloorStatus;
            }
            set{
                if(_debugFloorStatus != value){
                    _debugFloorStatus = value;
                }
            }
        }

        public static Tower instance {
            get {
                if(_instance == null)
                    _instance = new Tower();
                return _instance;
            }
        }

        /// <summary>
        /// Uses the local date. Months 3–4 give CherryBlossom, 7–8 Summer, 9–10 Halloween and 11–12
        /// Xmas, while 1, 2, 5 and 6 fall to Normal; month 10, for example, yields Halloween.
        /// </summary>
        private OverviewType GetCurrentOverviewType(){
            var d = new DateTime();
            d = DateTime.Today;
            switch(d.Month){
            case 3 : return OverviewType.CherryBlossom;
            case 4: return OverviewType.CherryBlossom;
            case 7: return OverviewType.Summer;
            case 8: return OverviewType.Summer;
            case 9: return OverviewType.Halloween;
            case 10: return OverviewType.Halloween;
            case 11: return OverviewType.Xmas;
            case 12 : return OverviewType.Xmas;
            default: return OverviewType.Normal;
            }
        }
        /// <summary>
        /// The order matters: all floors are reset to Normal, floors idle for 30 days or more
        /// become Sleep, and then NewArrival overrides Sleep. A floor that is both idle and flagged
        /// new ends as NewArrival, and Roof and Setting always end Normal.
        /// </summary>
        public void InitializeFloorStatuses(){
            UpdateFloorStatusesOnlyNormal ();
            UpdateFloorStatusesToSleep (ZennoVik.Utilities.DateTime.currentTimestamp);
            UpdateFloorStatusesToNewArrival ();
        }
        public void UpdateFloorStatusesOnlyNormal(){
            for (var i = 0; i < floorStatuses.Length; ++i) {
                floorStatuses [i] = Main.Tower.FloorStatus.Normal;
            }
        }
        /// <summary>
        /// Sets only the six content floors and does not reset first, so Roof and Setting keep
        /// whatever they held.
        /// </summary>
        public void UpdateFloorStatusesOnlyNewArrival(){
            floorStatuses [(int)Main.Tower.Floor.Movie] = Main.Tower.FloorStatus.NewArrival;
            floorStatuses [(int)Main.Tower.Floor.FreeMovie] = Main.Tower.FloorStatus.NewArrival;
            floorStatuses [(int)Main.Tower.Floor.Cake] = Main.Tower.FloorStatus.NewArrival;
            floorStatuses [(int)Main.Tower.Floor.Ice] = Main.Tower.FloorStatus.NewArrival;
            floorStatuses [(int)Main.Tower.Floor.CookieHouse] = Main.Tower.FloorStatus.NewArrival;
            floorStatuses [(int)Main.Tower.Floor.LunchPlate] = Main.Tower.FloorStatus.NewArrival;
        }
        /// <summary>
        /// Works like the method above but writes Sleep.
        /// </summary>
        public void UpdateFloorStatusesOnlySleep(){
            floorStatuses [(int)Main.Tower.Floor.Movie] = Main.Tower.FloorStatus.Sleep;
            floorStatuses [(int)Main.Tower.Floor.FreeMovie] = Main.Tower.FloorStatus.Sleep;
            floorStatuses [(int)Main.Tower.Floor.Cake] = Main.Tower.FloorStatus.Sleep;
            floorStatuses [(int)Main.Tower.Floor.Ice] = Main.Tower.FloorStatus.Sleep;
            floorStatuses [(int)Main.Tower.Floor.CookieHouse] = Main.Tower.FloorStatus.Sleep;
            floorStatuses [(int)Main.Tower.Floor.LunchPlate] = Main.Tower.FloorStatus.Sleep;
        }
        private void UpdateFloorStatusesToSleep (float currentTime) {
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataMovie.GetLastPlayedTime (), Floor.Movie);
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataMovie.GetLastPlayedTimeForFree (), Floor.FreeMovie);
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataPretendCakeShop.GetLastPlayedTime (), Floor.Cake);
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataPretendIceCream.GetLastPlayedTime (), Floor.Ice);
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataPretendCookieHouse.GetLastPlayedTime (), Floor.CookieHouse);
            UpdateFloorStatusToSleep (currentTime, DAO.Prefs.GameDataPretendLunchPlate.GetLastPlayedTime (), Floor.LunchPlate);
        }

        private void UpdateFloorStatusesToNewArrival () {
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataMovie.GetNewArrival (), Floor.Movie);
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataMovie.GetNewArrivalForFree (), Floor.FreeMovie);
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataPretendCakeShop.GetNewArrival (), Floor.Cake);
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataPretendIceCream.GetNewArrival (), Floor.Ice);
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataPretendCookieHouse.GetNewArrival (), Floor.CookieHouse);
            UpdateFloorStatusToNewArrival (DAO.Prefs.GameDataPretendLunchPlate.GetNewArrival (), Floor.LunchPlate);
        }

        /// <summary>
        /// Elapsed time equal to the threshold counts: with a current time of 3,000,000 and a last
        /// play at 408,000 the gap is 2,592,000, so the floor sleeps. This method only sets Sleep
        /// and never clears it.
        /// </summary>
        private void UpdateFloorStatusToSleep (float currentTime, float lastPlayedTime, Floor floor) {
            if (DURATION_OF_SLEEP_FLOOR_STATUS <= (currentTime - lastPlayedTime)) {
                floorStatuses [(int)floor] = FloorStatus.Sleep;
            }
        }

        /// <summary>
        /// A false flag leaves the existing status, so a Sleep stays unless the flag is true.
        /// </summary>
        private void UpdateFloorStatusToNewArrival (Boolean newArrival, Floor floor) {
            if (newArrival) {
                floorStatuses [(int)floor] = FloorStatus.NewArrival;
            }
        }

        /// <summary>
        /// Offers the first listed movie unless its ID equals the last free movie played, in which
        /// case it offers the second. The list needs one entry, or two when the first one matches.
        /// </summary>
        public Movie.Preview GetFreeMovieModel (Models.Movie.List modelList) {
            if (modelList.informationList[0].ID == DAO.Prefs.GameDataMain.GetLastPlayedFreeMovieId ()) {
                return CreateFreeMovieModel (modelList.informationList[1]);
            }
            return CreateFreeMovieModel (modelList.informationList[0]);
        }

        /// <summary>
        /// Copies ID, title, duration and size into a new Preview; any other Preview fields keep
        /// their defaults.
        /// </summary>
        private Movie.Preview CreateFreeMovieModel (Movie.Information modelInformation) {
            Movie.Preview model =  new Movie.Preview ();
            model.ID = modelInformation.ID;
            model.title = modelInformation.title;
            model.duration = modelInformation.duration;
            model.size = modelInformation.size;
            return model;
        }
    }
}
