namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CountryCodeType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AF")]
        AF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AL")]
        AL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DZ")]
        DZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AS")]
        AS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AD")]
        AD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AO")]
        AO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AI")]
        AI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AQ")]
        AQ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AG")]
        AG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AR")]
        AR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AM")]
        AM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AW")]
        AW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AU")]
        AU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AT")]
        AT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AZ")]
        AZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BS")]
        BS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BH")]
        BH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BD")]
        BD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BB")]
        BB,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BY")]
        BY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BE")]
        BE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BZ")]
        BZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BJ")]
        BJ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BM")]
        BM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BT")]
        BT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BO")]
        BO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BA")]
        BA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BW")]
        BW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BV")]
        BV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BR")]
        BR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IO")]
        IO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BN")]
        BN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BG")]
        BG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BF")]
        BF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("BI")]
        BI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KH")]
        KH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CM")]
        CM,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute(Value="CA")]
        CA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CV")]
        CV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KY")]
        KY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CF")]
        CF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TD")]
        TD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CL")]
        CL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CN")]
        CN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CX")]
        CX,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CC")]
        CC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CO")]
        CO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KM")]
        KM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CG")]
        CG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CD")]
        CD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CK")]
        CK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CR")]
        CR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CI")]
        CI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HR")]
        HR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CU")]
        CU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CY")]
        CY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CZ")]
        CZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DK")]
        DK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DJ")]
        DJ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DM")]
        DM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DO")]
        DO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TP")]
        TP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EC")]
        EC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EG")]
        EG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SV")]
        SV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GQ")]
        GQ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ER")]
        ER,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EE")]
        EE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ET")]
        ET,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FK")]
        FK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FO")]
        FO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FJ")]
        FJ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FI")]
        FI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FR")]
        FR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GF")]
        GF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PF")]
        PF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TF")]
        TF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GA")]
        GA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GM")]
        GM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GE")]
        GE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DE")]
        DE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GH")]
        GH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GI")]
        GI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GR")]
        GR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GL")]
        GL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GD")]
        GD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GP")]
        GP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GU")]
        GU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GT")]
        GT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GN")]
        GN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GW")]
        GW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GY")]
        GY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HT")]
        HT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HM")]
        HM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VA")]
        VA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HN")]
        HN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HK")]
        HK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HU")]
        HU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IS")]
        IS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IN")]
        IN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ID")]
        ID,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IR")]
        IR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IQ")]
        IQ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IE")]
        IE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IL")]
        IL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IT")]
        IT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("JM")]
        JM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("JP")]
        JP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("JO")]
        JO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KZ")]
        KZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KE")]
        KE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KI")]
        KI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KP")]
        KP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KR")]
        KR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KW")]
        KW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KG")]
        KG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LA")]
        LA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LV")]
        LV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LB")]
        LB,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LS")]
        LS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LR")]
        LR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LY")]
        LY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LI")]
        LI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LT")]
        LT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LU")]
        LU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MO")]
        MO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MK")]
        MK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MG")]
        MG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MW")]
        MW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MY")]
        MY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MV")]
        MV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ML")]
        ML,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MT")]
        MT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MH")]
        MH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MQ")]
        MQ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MR")]
        MR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MU")]
        MU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("YT")]
        YT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MX")]
        MX,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("FM")]
        FM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MD")]
        MD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MC")]
        MC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MN")]
        MN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MS")]
        MS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MA")]
        MA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MZ")]
        MZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MM")]
        MM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NA")]
        NA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NR")]
        NR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NP")]
        NP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NL")]
        NL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AN")]
        AN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NC")]
        NC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NZ")]
        NZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NI")]
        NI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NE")]
        NE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NG")]
        NG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NU")]
        NU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NF")]
        NF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("MP")]
        MP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("NO")]
        NO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OM")]
        OM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PK")]
        PK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PW")]
        PW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PS")]
        PS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PA")]
        PA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PG")]
        PG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PY")]
        PY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PE")]
        PE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PH")]
        PH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PN")]
        PN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PL")]
        PL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PT")]
        PT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PR")]
        PR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("QA")]
        QA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE")]
        RE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RO")]
        RO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RU")]
        RU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RW")]
        RW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SH")]
        SH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("KN")]
        KN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LC")]
        LC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PM")]
        PM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VC")]
        VC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("WS")]
        WS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SM")]
        SM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ST")]
        ST,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SA")]
        SA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SN")]
        SN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SC")]
        SC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SL")]
        SL,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SG")]
        SG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SK")]
        SK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SI")]
        SI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SB")]
        SB,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SO")]
        SO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ZA")]
        ZA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GS")]
        GS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ES")]
        ES,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("LK")]
        LK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SD")]
        SD,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SR")]
        SR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SJ")]
        SJ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SZ")]
        SZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SE")]
        SE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CH")]
        CH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("SY")]
        SY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TW")]
        TW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TJ")]
        TJ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TZ")]
        TZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TH")]
        TH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TG")]
        TG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TK")]
        TK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TO")]
        TO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TT")]
        TT,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TN")]
        TN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TR")]
        TR,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TM")]
        TM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TC")]
        TC,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TV")]
        TV,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("UG")]
        UG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("UA")]
        UA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AE")]
        AE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GB")]
        GB,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute(Name="US")]
        US,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("UM")]
        UM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("UY")]
        UY,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("UZ")]
        UZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VU")]
        VU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VE")]
        VE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VN")]
        VN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VG")]
        VG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("VI")]
        VI,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("WF")]
        WF,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EH")]
        EH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("YE")]
        YE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("YU")]
        YU,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ZM")]
        ZM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ZW")]
        ZW,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("AA")]
        AA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("QM")]
        QM,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("QN")]
        QN,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("QO")]
        QO,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("QP")]
        QP,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("JE")]
        JE,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("GG")]
        GG,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ZZ")]
        ZZ,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RS")]
        RS,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ME")]
        ME,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
}
