using UnityEngine;
using System.Collections.Generic;

namespace DefineStruct {
    public class PackageProductData {
        public int nPackageIndex;
        public string strPackageTitle;
        public string strPackageLittleTitle; // 소제목 (다음 내용에 해금이 되는 패키지라는 설명)
        public bool bPackageBuyFlag;         // 패키지가 구매되었는가

        public List<PackageProductInfo> PackageProductInfo;
    }
}
