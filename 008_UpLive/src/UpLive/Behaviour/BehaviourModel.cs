/*
 * Scans this assembly's exported types for names ending in "Model" under a namespace prefix. For
 * each one it registers the type under a three-letter prefix and runs its table-definition SQL
 * against the local SQLite file. Once all tables exist it loads a RequestApp. The first negative
 * SQL result, or any exception, returns false, and tables created before that point are kept.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.strings;
using UpLive.Requests;

namespace UpLive.Behaviour
{
    /// <summary>
    /// Registra os models do aplicativo e cria as tabelas locais
    /// </summary>
    public static class BehaviourModel
    {
        /// <summary>
        /// Percorre os tipos do assembly no namespace informado, registra os models e cria suas tabelas
        /// </summary>
        /// <param name="namespaceName">Namespace onde ficam os models</param>
        /// <returns>Verdadeiro se a inicialização foi concluída</returns>
        public static async Task<bool> initViaAssembly(string namespaceName)
        {
            try
            {
                SQLiteData data = new SQLiteData();
                // The database is opened before any nonQuery runs.
                data.connect("db.db3");

                string modelSuffix = "Model";
                string definitionField = "SQLITE_TABLE_DEFINITION";
                Assembly assembly = typeof(BehaviourModel).GetTypeInfo().Assembly;

                foreach (Type type in assembly.ExportedTypes)
                {
                    // A prefix match also accepts sub-namespaces, for example
                    // UpLive.Mvc.SrpSalesReport.
                    if (!string.IsNullOrEmpty(type.Namespace) && UtilString.startsWith(type.Namespace, namespaceName) && UtilString.endsWith(type.Name, modelSuffix))
                    {
                        // SrpSalesReportModel gives "srp". The "Model" suffix guarantees at least
                        // five characters.
                        string prefix = type.Name.ToLowerInvariant().Substring(0, 3);
                        Model.setTableModelType(prefix, type);

                        // A type without this static field yields null here, and the resulting
                        // exception returns false.
                        FieldInfo field = type.GetRuntimeField(definitionField);
                        string definition = field.GetValue(null).ToString();
                        int result = SQLiteModel.nonQuery(definition);
                        if (result < 0)
                            return false;
                    }
                }

                RequestApp request = new RequestApp();
                // The request is made only after every table has been created.
                await request.load();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public delegate void AppDataLoaded(ModelJSOn[] jsonData);
    }
}
