// Stand-in for SupportServices.Services, the maker's closed support library, which cannot be had.
// It only says that it started and with which version.
using UnityEngine;

namespace SupportServices
{
    public class Services : MonoBehaviour
    {
        public void StartService(MonoBehaviour caller, string version)
        {
            Debug.Log("SupportService started for " + caller.name + ", version " + version);
        }
    }
}
