namespace App.Reporting {
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    using log4net;
    using System.Diagnostics;

    /// <summary>
    /// Decides whether each keypad response from a receiver is accepted, rejected or ignored.
    /// </summary>
    public class ResponseService : ResponseServiceBase
    {
        private ResponseGateway responseGateway;

        public ResponseService(ISyncVisitor channel) : base(channel)
        {
            this.responseGateway = new ResponseGateway(channel);
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ResponseService));

        /// <summary>
        /// Validar a resposta recebida e indicar se a resposta é válida ou não
        /// O método identifica que senha de resposta é melhor validar e como validar
        /// </summary>
        /// <param name="questionCode">Senha de resposta decifrada (multivalorada ou não)</param>
        /// <param name="count">Equipamento de onde a resposta foi recebida (número na linha)</param>
        /// <param name="limit">Número total de respostas num pacote (para senhas multivaloradas)</param>
        /// <param name="timestamp">Serial Number do receptor que emitiu a resposta</param>
        public SubmitResponse Validate(string questionCode, int count, int limit, long timestamp)
        {
            SubmitResponse e;

            Log.Debug("Valida resposta '" + questionCode + "' recebida do equipamento " + count);
            // ValidateResponse runs through ExecuteForDevice, which receives the question code along
            // with the delegate.
            e = ExecuteForDevice(questionCode, () => this.ValidateResponse(questionCode, count, limit, timestamp));
            return e;
        }

        private SubmitResponse ValidateResponse(string questionCode, int count, int limit, long timestamp)
        {
            // When the service is disabled, or more than one session is counted, the response is
            // ignored before the gateway is queried.
            if (!ServiceState.IsEnabled)
            {
                return CreateResponse(SubmitStatus.NoChange);
            }
            if (ServiceState.SessionCount > 1)
            {
                return CreateResponse(SubmitStatus.NoChange);
            }


            // The response type must be looked up first because AcceptResponse takes it as an
            // argument.
            SelnoNia.Application_Core.XML.Binding.ResponseType responseType = this.responseGateway.GetResponseType(questionCode, timestamp);
            bool accepted = this.responseGateway.AcceptResponse(questionCode, count, timestamp, responseType);
            SubmitResponse result = CreateResponse(accepted ? SubmitStatus.Accepted : SubmitStatus.Rejected);
            return result;
        }
    }
}
