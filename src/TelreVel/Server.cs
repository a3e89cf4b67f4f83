/*
 * Builds request URLs for a mediation backend: each method takes an account key and returns a base
 * endpoint string with a query that carries the app's Application.identifier and the key. Nothing
 * is sent here; callers make the request. The methods share no state, so they can be called in any
 * order. Only GetCrossPromoHitDataAPI reads stored values.
 */
using UnityEngine;

namespace TelreVel
{
    public class Server
    {
        /// <summary>
        /// Appends bundleId and key after the trailing '?' as given, so identifier com.x and key K
        /// yield bundleId=com.x&amp;key=K.
        /// </summary>
        public string GetCheckChangesAPI(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/CheckChanges/check?";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/CheckChanges/check?";
            }
            return apistring + ("bundleId=" + Application.identifier + "&key=" + AccountKey);
        }

        /// <summary>
        /// The base string already ends in BundleId=, so only the identifier value and the key
        /// parameter are appended here.
        /// </summary>
        public string GetMoreGamesAPI(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/MoreGameLink/get?BundleId=";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/MoreGameLink/get?BundleId=";
            }
            return apistring + (Application.identifier + "&key=" + AccountKey);
        }

        /// <summary>
        /// Uses the parameter name BundelId, the same one GetNetworksAPI uses, while the other
        /// methods send bundleId or BundleId.
        /// </summary>
        public string GetAdsAPILink(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/GameInfo/getdata?";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/GameInfo/getdata?";
            }
            return apistring + ("BundelId=" + Application.identifier + "&key=" + AccountKey);
        }

        public string GetNetworksAPI(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                // This path has no v1.1 segment, unlike every other endpoint in the class.
                apistring = "https://mediation.adbackend.example/GMediationApi/api/GMediation/getdata?";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/api/GMediation/getdata?";
            }
            return apistring + ("BundelId=" + Application.identifier + "&key=" + AccountKey);

        }


        public string GetAdsPlacementAPI(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/Placement/get?";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/Placement/get?";
            }
            return apistring + ("bundleId=" + Application.identifier + "&key=" + AccountKey);
        }


        /// <summary>
        /// Reads the G_Impression and G_Clicks counters from PlayerPrefs at call time, each 0 when
        /// unset; with values 3 and 1 the query carries Impression=3&amp;click=1 before the key.
        /// Nothing here resets them.
        /// </summary>
        public string GetCrossPromoHitDataAPI(string AccountKey, bool isTestMode = false)
        {
            string apistring = "";
            if (!isTestMode)
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/VideoStats/save?";
            }
            else
            {
                apistring = "https://mediation.adbackend.example/GMediationApi/v1.1/api/VideoStats/save?";
            }
            return apistring + ("bundleId=" + Application.identifier
                + "&Impression=" + PlayerPrefs.GetInt("G_Impression", 0)
                + "&click=" + PlayerPrefs.GetInt("G_Clicks", 0)
                + "&key=" + AccountKey);
        }
    }
}
