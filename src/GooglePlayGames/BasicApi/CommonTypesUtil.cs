namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Provides server-side methods to deal with results of the data API.
    /// </summary>
    public class CommonTypesUtil {

        /// <summary>
        /// Determines whether or not the operation succeeded.
        /// </summary>
        /// <param name="status">Status code from a result.</param>
        public static bool StatusIsSuccess(ResponseStatus status) {
            // Only positive status values count as success; zero and negative ones are failures.
            return status > 0;
        }
    } // class CommonTypesUtil
}
