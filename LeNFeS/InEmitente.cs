/*
 * Loads an XML file from a path and turns each element named "emit" into one row of a DataTable
 * named "EmitenteNFe", which is returned inside a new DataSet. The CNPJ, xNome, xFant and IE
 * children of emit, and the address children one level down in enderEmit, are copied into string
 * columns of the same names. Other children are skipped, and any load or parse error reaches the
 * caller.
 */
using System;
using System.Data;
using System.Xml;

namespace LeNFeS
{
    class InEmitente
    {
        /// <summary>
        /// Rows follow document order, one per "emit" element; if the file has none, the DataSet
        /// still holds the table with its eleven columns and no rows.
        /// </summary>
        public DataSet GeraDsEmit(string caminhoXml)
        {
            DataSet ds = new DataSet();
            DataTable dtEmit = new DataTable("EmitenteNFe");
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references such as an outside DTD are not fetched while
            // the document loads.
            doc.XmlResolver = null;

            try
            {
                // Columns added by name alone get the string type, and any field the XML lacks
                // stays DBNull in its row.
                dtEmit.Columns.Add("CNPJ");
                dtEmit.Columns.Add("xNome");
                dtEmit.Columns.Add("xFant");
                dtEmit.Columns.Add("xLgr");
                dtEmit.Columns.Add("nro");
                dtEmit.Columns.Add("xBairro");
                dtEmit.Columns.Add("cMun");
                dtEmit.Columns.Add("xMun");
                dtEmit.Columns.Add("UF");
                dtEmit.Columns.Add("CEP");
                dtEmit.Columns.Add("IE");
                ds.Tables.Add(dtEmit);

                doc.Load(caminhoXml);

                // Matching is on the element's full name, so "emit" is found at any depth, but an
                // element written with a prefix such as "x:emit" is not.
                XmlNodeList nlEmit = doc.GetElementsByTagName("emit");

                foreach (XmlNode node in nlEmit)
                {
                    // The row is added before its fields are filled; the values set below still
                    // reach the table because the same row object is updated.
                    DataRow dr = dtEmit.NewRow();
                    dtEmit.Rows.Add(dr);

                    int i = 0;
                    while (i < node.ChildNodes.Count)
                    {
                        // Names are compared exactly and case-sensitively; if a child appears
                        // twice, the later one overwrites the earlier value.
                        switch (node.ChildNodes.Item(i).Name)
                        {
                            case "CNPJ":
                                // InnerXml keeps markup and escaping, so "A &amp; B" is stored as
                                // written and not as "A & B".
                                dr["CNPJ"] = node.ChildNodes.Item(i).InnerXml;
                                break;
                            case "xNome":
                                dr["xNome"] = node.ChildNodes.Item(i).InnerXml;
                                break;
                            case "xFant":
                                dr["xFant"] = node.ChildNodes.Item(i).InnerXml;
                                break;
                            case "IE":
                                dr["IE"] = node.ChildNodes.Item(i).InnerXml;
                                break;
                            // Only direct children of enderEmit are read, so address fields nested
                            // deeper, or placed straight under emit, are not picked up.
                            case "enderEmit":
                                int j = 0;
                                while (j < (node.ChildNodes.Item(i).ChildNodes.Count))
                                {
                                    switch (node.ChildNodes.Item(i).ChildNodes.Item(j).Name)
                                    {
                                        case "xLgr":
                                            dr["xLgr"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "nro":
                                            dr["nro"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "xBairro":
                                            dr["xBairro"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "cMun":
                                            dr["cMun"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "xMun":
                                            dr["xMun"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "UF":
                                            dr["UF"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                        case "CEP":
                                            dr["CEP"] = node.ChildNodes.Item(i).ChildNodes.Item(j).InnerXml;
                                            break;
                                    }
                                    j = j + 1;
                                }
                                break;
                        }
                        i = i + 1;
                    }
                }
                return ds;
            }
            catch (Exception ex)
            {
                throw (ex);
            }

        }
    }
}
