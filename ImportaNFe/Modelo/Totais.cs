/*
 * Holds invoice total values as plain text fields, each starting as the string "0" so an unset
 * total reads as zero text and never as null. The class has no methods: callers fill and read the
 * public fields directly, and any parsing or number formatting happens outside it.
 */
using System;
using System.Security.Cryptography;

using AcessoDados;
using System.Windows.Forms;

namespace ImportaNFe
{
    #region Modelo
    namespace Modelo
    {
        class Totais
        {
            #region Atributos
            /// <summary>
            /// Fields are strings, not decimals, so values keep whatever text form the caller
            /// assigns.
            /// </summary>
            public String vBC = "0";
            public String vICMS = "0";
            public String vICMSDeson = "0";
            public String vBCST = "0";
            public String vST = "0";
            public String vProd = "0";
            public String vFrete = "0";
            public String vSeg = "0";
            public String vDesc = "0";
            public String vII = "0";
            public String vIPI = "0";
            public String vPIS = "0";
            public String vCOFINS = "0";
            public String vOutro = "0";
            public String vNF = "0";
            public String vTotTrib = "0";
            public String vFCPUFDest = "0";
            public String vICMSUFRemet = "0";
           
            /// <summary>
            /// This second group, set apart from the first, also defaults to "0", including
            /// dCompet.
            /// </summary>
            public String vServ = "0";        
            public String vBCISS = "0";       
            public String vISS = "0";
            public String vPIS_ISS = "0";
            public String vCOFINS_ISS = "0";
            public String dCompet = "0";      
            public String vDeducao = "0";
            public String vOutro_ISS = "0";
            public String vDescIncond = "0";  
            public String vDescCond = "0";    
            public String vISSRet = "0";      
            public String cRegTrib = "0"; 
            #endregion

        }
    }
    #endregion
}
