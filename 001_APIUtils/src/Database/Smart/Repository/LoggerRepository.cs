/*
 * Records an HTTP exchange. The request and response bodies become two NWA rows numbered from the
 * shared NWA counter, and an LWL row then links both with the URL, method and time. The NWA rows
 * are saved at once. The LWL row is only added to the context, so it is written when Commit, or a
 * later save on the same context, runs.
 */
using System.Threading.Tasks;
using APIUtils.Database.Smart.Context;
using APIUtils.Database.Smart.Model;

namespace APIUtils.Database.Smart.Repository
{
    public class LoggerRepository : ILoggerRepository
    {
        private SmartDbContext db;

        public LoggerRepository(SmartDbContext db)
        {
            this.db = db;
        }

        public async Task<Lwl> InsertNwaLwl(string url, string method, string requestBody, string responseBody, string? apiName = null, string? login = null)
        {
            CntRepository cntRepository = new(db);

            var nwaEnvioId = await cntRepository.GenerateNext("NWA", 0);
            var nwaEnvio = new Nwa
            {
                NwaId = nwaEnvioId,
                NwaDescricao = "REQUEST",
                NwaXml = requestBody
            };

            var nwaRetornoId = await cntRepository.GenerateNext("NWA", 0);
            var nwaRetorno = new Nwa
            {
                NwaId = nwaRetornoId,
                NwaDescricao = "RESPONSE",
                NwaXml = responseBody
            };

            db.Nwas.Add(nwaEnvio);
            db.Nwas.Add(nwaRetorno);
            await db.SaveChangesAsync();

            var lwlId = await cntRepository.GenerateNext("LWL", 0);
            // A null login falls back to a fixed user name and a null API name to an empty string;
            // LwlGrSesId is always 0.
            var lwl = new Lwl
            {
                LwlId = lwlId,
                LwlNwaIdEnvio = nwaEnvio.NwaId,
                LwlNwaIdRetorno = nwaRetorno.NwaId,
                LwlDthr = DateTime.Now,
                LwlUrl = url,
                LwlMethod = method,
                LwlGrSesId = 0,
                LwlUsrLogin = login ?? "ALNORA",
                LwlB2bPadrao = apiName ?? string.Empty
            };

            db.Lwls.Add(lwl);
            return lwl;
        }

        public async Task Commit()
        {
            await db.SaveChangesAsync();
        }
    }
}
