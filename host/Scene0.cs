// Host: scene 0, the loading screen: a canvas holding LoadingScene and its fill image.
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    static class Scene0 {
        public static void Build() {
            var canvas = B.Go("Canvas");
            var loading = B.Go("Loading", canvas).AddComponent<LoadingScene>();
            loading.imgLoading = B.Img("LoadingBar", loading.gameObject);
            loading.imgLoading.fillAmount = 0;
        }
    }
}
