/*
 * Builds, sends and checks framed byte packets for serial-port devices, and keeps program settings
 * in the current user's registry. Each outgoing packet is put together in a shared int buffer
 * (byteTX, byteTX_EP3, byteTX_EP4 or byteTX_SN) as the value 200, a command, the count of data
 * bytes, the data bytes, a CRC from CalcCRC over every byte before it, and the stop byte 128. The
 * data come from binary-text lines of arquivo.txt beside the executable, from DataTable columns or
 * from method arguments, and the Envia and Transmitir methods then write them to a SerialPort.
 * VerificaPacote walks a received frame with the same layout, checks its CRC and, by command,
 * frame length and equipment type, copies fields into members that the properties expose. All
 * buffers and parsed values are instance state reused by every call, so a packet has to be built
 * and sent before the next builder runs, and fields a frame does not carry keep their earlier
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;
using Microsoft.Win32;


namespace dorreZa
{
    /// <summary>
    /// One instance holds every transmit buffer, the CRC scratch array and all parsed reply fields.
    /// Every send, build and parse method overwrites part of that state, so two calls on the same
    /// instance that overlap in time overwrite each other's packet or results.
    /// </summary>
    public class ClassModulo
    {
        // Variaveis para montar o pacote do protocolo de comunicação
        #region - Variáveis Auxiliares -
        List<string> listDadosBinario = new List<string>();
        /// <summary>
        /// Counter for TheByte: it is pre-incremented before each insert, so the first key stored
        /// in tbVetor is 1, then 2, 3 and so on.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// Keeps every string TheByte was given, keyed by iCount. Dictionary.Add throws on a
        /// duplicate key, which the ever-rising counter avoids.
        /// </summary>
        Dictionary<int, string> tbVetor = new Dictionary<int, string>();
        #endregion

        #region - Variaveis Globais -

        /// <summary>
        /// VerificaPacote sets iID, iComando and iNBytes from bytes 0, 1 and 2 of a frame and
        /// counts iNBytes down as data bytes pass, so after a complete frame INBytes reads 0.
        /// iCRCRecebido is -1 while no CRC byte has been found.
        /// </summary>
        int iID, iComando, iNBytes = 0, iEquipamento, iNumeroSerie, iCRCRecebido, iCRCCalculado;
        int[] byteRX = new int[255];
        bool bPegouCMD = false, bPegouNBytes = false, bPegouDados = false, bPegouCRC = false, bValida = false;
        int iCRC = 0;
        /// <summary>
        /// Receives error text from file reads, DataTable reads and CalcCRC. None of the methods
        /// shown clears it, so a caller that checks it after a call has to reset it first.
        /// </summary>
        public string sStatus = "";
        double dNumeroSerie;
        /// <summary>
        /// 250 slots for the general packet: 3 header bytes, CRC and stop byte leave room for at
        /// most 245 data bytes before an index throws.
        /// </summary>
        int[] byteTX = new int[250];
        /// <summary>
        /// 47 slots, so packets built here carry at most 42 data bytes; all 47 slots are always
        /// sent.
        /// </summary>
        int[] byteTX_EP4 = new int[47];
        /// <summary>
        /// Same size and limit as byteTX_EP4: at most 42 data bytes, and all 47 slots go out.
        /// </summary>
        int[] byteTX_EP3 = new int[47];
        /// <summary>
        /// 14 slots, so a serial-number packet can carry at most 9 data bytes.
        /// </summary>
        int[] byteTX_SN = new int[14];
        /// <summary>
        /// Scratch array shared by the builders, which copy data bytes into it from index 3, and by
        /// VerificaPacote, which copies the received frame into it and computes the CRC over it.
        /// Only VerificaPacote computes a CRC from this array.
        /// </summary>
        int[] dadosCRC = new int[250];
        DateTime dCalibragem;
        DateTime dFabricacao;
        string sVersaoFirmware, sVersaoHardware;
        string sCanalSensor;

        /// <summary>
        /// Starts as a one-byte array for byte-at-a-time writes. Several senders replace it with a
        /// whole-packet array; later byte-at-a-time writes still work because they only use index 0
        /// with a count of 1.
        /// </summary>
        byte[] bNumber = new byte[1];
        string sMsg = "";
        int iModoTransmissao = 0;
        int iNivelHardware1 = 0;
        int iNivelHardware2 = 0;
        int iNivelHardware3 = 0;
        int iQtdadeSaidaAnalogica = 0;
        /// <summary>
        /// Five slots per current level. Command 102 replies from equipment 100 fill all five;
        /// those from 110 and 120 fill only slot 0 and leave slots 1 to 4 as they were.
        /// </summary>
        int[] iSaidaCorrente00mA = new int[5];
        int[] iSaidaCorrente01mA = new int[5];
        int[] iSaidaCorrente04mA = new int[5];
        int[] iSaidaCorrente05mA = new int[5];
        int[] iSaidaCorrente10mA = new int[5];
        int[] iSaidaCorrente20mA = new int[5];
        int iDesvioResistencia = 0;
        int iCorrenteCalibracao = 0;
        int iTensaoCalibracao = 0;

        public System.Media.SoundPlayer spSucess = new System.Media.SoundPlayer(dorreZa.Properties.Resources.Windows_Exclamation);
        public System.Media.SoundPlayer spWidowsError = new System.Media.SoundPlayer(dorreZa.Properties.Resources.Windows_Error);
        /// <summary>
        /// Receives bytes 15 to 28 of a 31-byte reply, one per slot, for the equipment types listed
        /// in VerificaPacote.
        /// </summary>
        int[] iArrayOpcoes = new int[14];
        /// <summary>
        /// Holds binary strings of 16 or 32 characters from command 104 replies; at most 17 of the
        /// 50 slots are written.
        /// </summary>
        string[] sBufferIn = new string[50];
        /// <summary>
        /// Set to 25 or 31 when VerificaPacote parsed a reply with that layout; any other reply
        /// leaves the previous value.
        /// </summary>
        int iWhatMNO = 0;
        #endregion
        #region - Getter's & Setter's -
        public int IID
        {
            get { return iID; }
            set { iID = value; }
        }
        public int IComando
        {
            get { return iComando; }
            set { iComando = value; }
        }
        public int IEquipamento
        {
            get { return iEquipamento; }
            set { iEquipamento = value; }
        }
        public int INumeroSerie
        {
            get { return iNumeroSerie; }
            set { iNumeroSerie = value; }
        }
        public double DNumeroSerie
        {
            get { return dNumeroSerie; }
            set { dNumeroSerie = value; }
        }
        public DateTime DCalibragem
        {
            get { return dCalibragem; }
            set { dCalibragem = value; }
        }
        public DateTime DFabricacao
        {
            get { return dFabricacao; }
            set { dFabricacao = value; }
        }
        public string SVersao
        {
            get { return sVersaoFirmware; }
            set { sVersaoFirmware = value; }
        }
        public string SVersaoHardware
        {
            get { return sVersaoHardware; }
            set { sVersaoHardware = value; }
        }
        /// <summary>
        /// Because VerificaPacote counts the field down while reading data, this returns the
        /// remaining count, not the count the frame announced.
        /// </summary>
        public int INBytes
        {
            get { return iNBytes; }
            set { iNBytes = value; }
        }
        public int[] ByteRX
        {
            get { return byteRX; }
            set { byteRX = value; }
        }
        public bool BPegouCMD
        {
            get { return bPegouCMD; }
            set { bPegouCMD = value; }
        }
        public bool BPegouNBytes
        {
            get { return bPegouNBytes; }
            set { bPegouNBytes = value; }
        }
        public bool BPegouDados
        {
            get { return bPegouDados; }
            set { bPegouDados = value; }
        }
        public bool BPegouCRC
        {
            get { return bPegouCRC; }
            set { bPegouCRC = value; }
        }
        public bool BValida
        {
            get { return bValida; }
            set { bValida = value; }
        }
        public int ICRC
        {
            get { return iCRC; }
            set { iCRC = value; }
        }
        /// <summary>
        /// Returns the field's array itself, not a copy, so a caller holding it sees the next
        /// packet as soon as a builder runs. Assigning a shorter array lowers the size limits and
        /// the number of bytes the full-buffer senders write.
        /// </summary>
        public int[] ByteTX
        {
            get { return byteTX; }
            set { byteTX = value; }
        }
        public int[] ByteTX_EP4
        {
            get { return byteTX_EP4; }
            set { byteTX_EP4 = value; }
        }

        public int[] ByteTX_EP3
        {
            get { return byteTX_EP3; }
            set { byteTX_EP3 = value; }
        }

        public int[] ByteTX_SN
        {
            get { return byteTX_SN; }
            set { byteTX_SN = value; }
        }
        public int IModoTransmissao
        {
            get { return iModoTransmissao; }
            set { iModoTransmissao = value; }
        }
        public int INivelHardware1
        {
            get { return iNivelHardware1; }
            set { iNivelHardware1 = value; }
        }
        public int INivelHardware2
        {
            get { return iNivelHardware2; }
            set { iNivelHardware2 = value; }
        }
        public int INivelHardware3
        {
            get { return iNivelHardware3; }
            set { iNivelHardware3 = value; }
        }
        public int IQtdadeSaidaAnalogica
        {
            get { return iQtdadeSaidaAnalogica; }
            set { iQtdadeSaidaAnalogica = value; }
        }
        public int[] ISaidaCorrente00mA
        {
            get { return iSaidaCorrente00mA; }
            set { iSaidaCorrente00mA = value; }
        }
        public int[] ISaidaCorrente01mA
        {
            get { return iSaidaCorrente01mA; }
            set { iSaidaCorrente01mA = value; }
        }
        public int[] ISaidaCorrente04mA
        {
            get { return iSaidaCorrente04mA; }
            set { iSaidaCorrente04mA = value; }
        }
        public int[] ISaidaCorrente05mA
        {
            get { return iSaidaCorrente05mA; }
            set { iSaidaCorrente05mA = value; }
        }
        public int[] ISaidaCorrente10mA
        {
            get { return iSaidaCorrente10mA; }
            set { iSaidaCorrente10mA = value; }
        }
        public int[] ISaidaCorrente20mA
        {
            get { return iSaidaCorrente20mA; }
            set { iSaidaCorrente20mA = value; }
        }
        public int IDesvioResistencia
        {
            get { return iDesvioResistencia; }
            set { iDesvioResistencia = value; }
        }
        public int ICorrenteCalibracao
        {
            get { return iCorrenteCalibracao; }
            set { iCorrenteCalibracao = value; }
        }
        public int ITensaoCalibracao
        {
            get { return iTensaoCalibracao; }
            set { iTensaoCalibracao = value; }
        }
        public int[] IArrayOpcoes
        {
            get { return iArrayOpcoes; }
            set { iArrayOpcoes = value; }
        }
        public string SCanalSensor
        {
            get { return sCanalSensor; }
            set { sCanalSensor = value; }
        }
        public string[] SBufferIn
        {
            get { return sBufferIn; }
            set { sBufferIn = value; }
        }
        public int IWhatMNO
        {
            get { return iWhatMNO; }
            set { iWhatMNO = value; }
        }
        #endregion

        #region - Métodos -
        /// <summary>
        /// Any exception from Open is caught and shown in a message box, and the method returns
        /// normally, so the caller has to test sp.IsOpen to learn whether the port opened.
        /// </summary>
        public void AbrePortaCom(SerialPort sp)
        {
            // Abre/cria a porta COM
            try
            {
                sp.Open();
            }
            catch (Exception erro)
            {
                // The text and the error message are joined with blank lines between them and
                // shown with a single OK button.
                sMsg = "Problema ao conectar à porta COM. Verifique se algum programa está utilizando esta porta, feche-o e tente novamente. \n\n";
                sMsg += "O seguinte erro: \n\n";
                MessageBox.Show(sMsg + erro.Message, "Atenção", MessageBoxButtons.OK);

            }
        }

        /// <summary>
        /// Failures are caught and shown the same way as in AbrePortaCom, with the same message
        /// text.
        /// </summary>
        public void FechaPortaCom(SerialPort sp)
        {
            // Fecha a porta COM
            try
            {
                sp.Close();
            }
            catch (Exception erro)
            {
                sMsg = "Problema ao conectar à porta COM. Verifique se algum programa está utilizando esta porta, feche-o e tente novamente. \n\n";
                sMsg += "O seguinte erro: \n\n";
                MessageBox.Show(sMsg + erro.Message, "Atenção", MessageBoxButtons.OK);
            }
        }

        /// <EP2>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 
        public void EnviaConfiguracoes(SerialPort sp, int iTimeOut)
        {
            // Reads one binary-text data byte per line, builds a command-1 packet in byteTX
            // through TXinDecimal and then writes all 250 slots one byte per Write call. The
            // device therefore receives the packet followed by zero bytes up to 250. iTimeOut
            // takes no part in the sending.
            List<string> lListDados = new List<string>();
            // The file lives in the folder of the running executable; an empty file gives a packet
            // with count 0, so only 200, 1, 0, CRC and 128 precede the zeros.
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                // If the file cannot be read, nothing is built or sent and no exception escapes;
                // the error text is left in sStatus.
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            // Each line must be binary text whose value is 0 to 255, for example "00101100" for
            // 44. Other text makes Convert.ToInt32 throw FormatException, and a value such as
            // "100000000" (256) makes Convert.ToByte throw OverflowException; both escape to the
            // caller.
            TXinDecimal(lListDados);
            // The port is opened here directly, without the message-box handling of AbrePortaCom,
            // so a failure to open throws to the caller.
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }


        /// <Global>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 

        public void EnviaConfiguracoesGlobal(SerialPort sp, int iTimeOut, int iHardware)
        {

            // Sends the arquivo.txt lines as a command-1 packet in a single Write of exactly the
            // packet's bytes. iHardware is passed to TXinDecimalGlobal, which decides from it
            // whether byteTX is cleared first.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            // When iHardware is neither 1 nor 41, byteTX is not cleared, so slots after the new
            // stop byte keep bytes from an earlier packet; they are not sent because the write
            // below stops at the packet's end.
            TXinDecimalGlobal(lListDados, 1, iHardware);
            // For n lines the packet has n + 5 bytes; with 3 lines that is 8 bytes: 200, 1, 3,
            // three data bytes, CRC and 128.
            bNumber = new byte[lListDados.Count + 5]; //+ uma casa para o STOP Byte que nao foi contado
            if (!sp.IsOpen) sp.Open();

            for (int x = 0; x < bNumber.Length; x++)
            {
                bNumber[x] = Convert.ToByte(byteTX[x]);
            }
            // The whole packet goes out in one Write call rather than byte by byte.
            sp.Write(bNumber, 0, bNumber.Length);
        }

        /// <GlobalModoTransmissao>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 
        public void EnviaConfiguracoesGlobalModoTransmissao(SerialPort sp, int iTimeOut, int iHardware, int iTransmissao)
        {
            // Builds a command-1 packet from arquivo.txt and sends it in the way iTransmissao
            // selects. Values other than 0 and 1 build the packet but send nothing.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            TXinDecimalGlobal(lListDados, 1, iHardware);

            // Mode 0 writes the n + 5 packet bytes one Write call at a time.
            if (iTransmissao == 0)
            {
                int iSize = lListDados.Count + 5; // +5 pois sao cinco Dados, Array, Dado de Comando, Dado de Tamanho, CRC e STOP BYTE (128)
                if (!sp.IsOpen) sp.Open();
                for (int x = 0; x < iSize; x++)
                {
                    bNumber[0] = Convert.ToByte(byteTX[x]);
                    sp.Write(bNumber, 0, 1);
                }
            }

            // Mode 1 copies n + 6 slots of byteTX into a new array but writes only the first n +
            // 5, so both modes put the same bytes on the wire; mode 1 does it in a single call.
            if (iTransmissao == 1)
            {
                bNumber = new byte[lListDados.Count + 5 + 1]; //+ uma casa para o STOP Byte que nao foi contado
                if (!sp.IsOpen) sp.Open();

                for (int x = 0; x < bNumber.Length; x++)
                {
                    bNumber[x] = Convert.ToByte(byteTX[x]);
                }
                sp.Write(bNumber, 0, bNumber.Length - 1);
            }
        }

        /// <GlobalModoTransmissao Versão 1.5>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 
        public void EnviaConfiguracoesGlobalModoTransmissao(SerialPort sp, int iTimeOut, int iHardware, int iTransmission, int iCommand)
        {
            // Works like the overload with four arguments, except that the command byte is taken
            // from iCommand instead of being fixed at 1.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            // byteTX is cleared only for iHardware 1 or 41, as in TXinDecimalGlobal; either way
            // only the n + 5 packet bytes are sent.
            TXinDecimalGlobal(lListDados, iCommand, iHardware);

            if (iTransmission == 0)
            {
                int iSize = lListDados.Count + 5; // +5 pois sao cinco Dados, Array, Dado de Comando, Dado de Tamanho, CRC e STOP BYTE (128)
                if (!sp.IsOpen) sp.Open();
                for (int x = 0; x < iSize; x++)
                {
                    bNumber[0] = Convert.ToByte(byteTX[x]);
                    sp.Write(bNumber, 0, 1);
                }
            }

            if (iTransmission == 1)
            {
                bNumber = new byte[lListDados.Count + 5 + 1]; //+ uma casa para o STOP Byte que nao foi contado
                if (!sp.IsOpen) sp.Open();

                for (int x = 0; x < bNumber.Length; x++)
                {
                    bNumber[x] = Convert.ToByte(byteTX[x]);
                }
                sp.Write(bNumber, 0, bNumber.Length - 1);
            }
        }

        /// <TAG>
        /// Método para enviar as TAGS para o Equipamento Monotoramento.
        /// </summary> 
        public void makesAssemblyGlobalProtocol(SerialPort sp, int iTransmission, int iCommand, DataTable dt, int iLineNumbersForExtraction)
        {
            // Builds a packet from the binary text in column 5 of every DataTable row and sends it
            // with the selected transmission mode. Each row gives iLineNumbersForExtraction bytes,
            // so the count byte equals rows times that value. Values outside 1 to 4 extract
            // nothing and give a packet with count 0.
            List<string> lListDados = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each slice is 8 characters; the text in column 5 must be at least 8 times
                // iLineNumbersForExtraction characters long or Substring throws.
                if (iLineNumbersForExtraction == 1) lListDados.Add(dt.Rows[i][5].ToString().Substring(0, 8));
                if (iLineNumbersForExtraction == 2)
                {
                    // Slices are taken from the right end first, so bytes go out least significant
                    // first: "0000000100101100" (300) with 2 gives 44, then 1.
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(8, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(0, 8));
                }
                if (iLineNumbersForExtraction == 3)
                {
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(16, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(8, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(0, 8));
                }
                if (iLineNumbersForExtraction == 4)
                {
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(24, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(16, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(8, 8));
                    lListDados.Add(dt.Rows[i][5].ToString().Substring(0, 8));
                }
            }

            // Unlike TXinDecimalGlobal, this builder always clears byteTX first, so no bytes from
            // an earlier packet remain.
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iCommand;
            // This is the number of extracted bytes, not of rows: 3 rows with 4 slices each give
            // 12. At most 245 fit in byteTX.
            byteTX[2] = lListDados.Count;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            // The CRC covers all bytes before it, that is the header and the data, and is stored
            // right after the last data byte.
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;

            // Mode 0 writes the packet byte by byte and mode 1 in one call, as in
            // EnviaConfiguracoesGlobalModoTransmissao; other modes send nothing.
            if (iTransmission == 0)
            {
                int iSize = lListDados.Count + 5; // +5 pois sao cinco Dados, Array, Dado de Comando, Dado de Tamanho, CRC e STOP BYTE (128)
                if (!sp.IsOpen) sp.Open();
                for (int x = 0; x < iSize; x++)
                {
                    bNumber[0] = Convert.ToByte(byteTX[x]);
                    sp.Write(bNumber, 0, 1);
                }
            }

            if (iTransmission == 1)
            {
                bNumber = new byte[lListDados.Count + 5 + 1]; //+ uma casa para o STOP Byte que nao foi contado
                if (!sp.IsOpen) sp.Open();

                for (int x = 0; x < bNumber.Length; x++)
                {
                    bNumber[x] = Convert.ToByte(byteTX[x]);
                }
                sp.Write(bNumber, 0, bNumber.Length - 1);
            }
        }

        /// <EP4>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 
        public void EnviaConfiguracoes_EP4(SerialPort sp, int iTimeOut)
        {
            // Same flow as EnviaConfiguracoes but with the 47-slot byteTX_EP4 buffer, so the file
            // may hold at most 42 lines.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            // Builds a command-1 packet; all 47 slots are then sent one byte at a time, zeros
            // after the stop byte included.
            TXinDecimal_EP4(lListDados);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX_EP4.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX_EP4[x]);
                sp.Write(bNumber, 0, 1);
            }
        }

        /// <EP3>
        /// Método para enviar as configurações obtidas na memória para o Equipamento Monotoramento.
        /// Conversão do dado Binário para Decimal feito dentro deste método!
        /// </summary> 
        public void EnviaConfiguracoes_EP3(SerialPort sp, int iTimeOut)
        {
            // Same flow as EnviaConfiguracoes_EP4 but with byteTX_EP3; at most 42 lines fit, and
            // all 47 slots are written.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            TXinDecimal_EP3(lListDados);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX_EP3.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX_EP3[x]);
                sp.Write(bNumber, 0, 1);
            }
        }


        /// <Número de Série>
        /// Transmissão do Número de Série
        /// </summary>
        public void Transmitir_NumeroSerie(SerialPort sp, int iTimeOut)
        {
            // Same flow as EnviaConfiguracoes but builds a command-10 packet in the 14-slot
            // byteTX_SN buffer, so arquivo.txt may hold at most 9 lines.
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            TXinDecimal_NumeroSerie(lListDados);
            if (!sp.IsOpen) sp.Open();
            // All 14 slots are written, so fewer than 9 data lines leave trailing zeros after the
            // stop byte.
            for (int x = 0; x < byteTX_SN.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX_SN[x]);
                sp.Write(bNumber, 0, 1);
            }
        }

        /// <summary>
        /// Sends a fixed request carrying the given command and one data byte of 0, then waits
        /// iTimeOut milliseconds.
        /// </summary>
        public void DetectaIDProduto(SerialPort sp, int iTimeOut, int iComando)
        {
            // Clearing first keeps bytes of an earlier, longer packet out of the buffer; the
            // packet is 200, command, 1, 0, CRC, 128.
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iComando;
            byteTX[2] = 1;
            byteTX[3] = 0;
            byteTX[4] = Convert.ToByte(CalcCRC(byteTX, 4));
            byteTX[5] = 128;
            if (!sp.IsOpen) sp.Open();
            // Sending stops at the stop byte 128 at index 5; a command or CRC equal to 128 does
            // not end it. The rest of the 250-byte buffer is not sent.
            for (int i = 0; i < byteTX.Length; i++)
            {
                bNumber[0] = Convert.ToByte(byteTX[i]);
                sp.Write(bNumber, 0, 1);
                if (byteTX[i] == 128 && i > 4)
                {
                    break;
                }

            }
            // Blocks the calling thread for iTimeOut milliseconds; if called from the UI thread,
            // the form does not respond during the wait.
            System.Threading.Thread.Sleep(iTimeOut);
        }

        /// <summary>
        /// Same request as DetectaIDProduto. It returns 1 once the stop byte 128 has been written
        /// and 0 if none was found in the buffer.
        /// </summary>
        public int DetectaIDProdutoComRetorno(SerialPort sp, int iTimeOut, int iComando)
        {
            // 0 is kept if the loop runs through all 250 slots without meeting 128 after index 4.
            int iReturn = 0;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iComando;
            byteTX[2] = 1;
            byteTX[3] = 0;
            byteTX[4] = Convert.ToByte(CalcCRC(byteTX, 4));
            byteTX[5] = 128;

            if (!sp.IsOpen) sp.Open();
            for (int i = 0; i < byteTX.Length; i++)
            {
                bNumber[0] = Convert.ToByte(byteTX[i]);
                sp.Write(bNumber, 0, 1);
                if (byteTX[i] == 128 && i > 4)
                {
                    iReturn = 1;
                    break;
                }
            }
            System.Threading.Thread.Sleep(iTimeOut);
            return iReturn;
        }


        /// <summary>
        /// Sends a request whose four data bytes carry the 32-bit iEndereco, then waits iTimeOut
        /// milliseconds.
        /// </summary>
        public void DetectaIDProdutoLog(SerialPort sp, int iTimeOut, int iComando, int iEndereco)
        {
            // Padded to 32 binary digits so the four 8-character slices always exist; a negative
            // address comes out in two's complement, so -1 gives four bytes of 255.
            string sBin = Convert.ToString(iEndereco, 2).PadLeft(32, '0');
            string sBin_1 = sBin.Substring(0, 8);
            string sBin_2 = sBin.Substring(8, 8);
            string sBin_3 = sBin.Substring(16, 8);
            string sBin_4 = sBin.Substring(24, 8);

            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iComando;
            byteTX[2] = 4;
            // Data bytes go out least significant first: iEndereco 300 gives 44, 1, 0, 0.
            byteTX[3] = Convert.ToByte(Convert.ToInt32(sBin_4, 2));
            byteTX[4] = Convert.ToByte(Convert.ToInt32(sBin_3, 2));
            byteTX[5] = Convert.ToByte(Convert.ToInt32(sBin_2, 2));
            byteTX[6] = Convert.ToByte(Convert.ToInt32(sBin_1, 2));
            byteTX[7] = Convert.ToByte(CalcCRC(byteTX, 7));
            byteTX[8] = 128;
            if (!sp.IsOpen) sp.Open();
            for (int i = 0; i < byteTX.Length; i++)
            {
                bNumber[0] = Convert.ToByte(byteTX[i]);
                sp.Write(bNumber, 0, 1);
                // The index test starts after 7 so a data or CRC byte equal to 128 does not end
                // the write early; the stop byte sits at index 8.
                if (byteTX[i] == 128 && i > 7)
                {
                    break;
                }
            }
            System.Threading.Thread.Sleep(iTimeOut);
        }


        /// <summary>
        /// Checks a received frame and, when it holds a stop byte after its CRC, copies fields into
        /// the members according to command, buffer length and equipment type. It returns 1 only if
        /// a CRC byte was found and equals CalcCRC over every byte before it, otherwise 0. The
        /// fields are written before the CRC is compared, so they change even when 0 is returned.
        /// iIDProduto and iBytes take no part in the result.
        /// </summary>
        public int VerificaPacote(byte[] buffer, int iIDProduto, int iBytes)
        {
            int iRetorno = 0;
            int iCRCPosicao = 0;
            // The received CRC starts at -1 on each call, so a value from an earlier frame can
            // never satisfy the checks below.
            iCRCRecebido = -1;
            bool bTerminaLeituraCRC = false;
            for (int i = 0; i < buffer.Length; i++)
            {
                // Trace for the frame 1, 0, 2, 12, 7, C, 128: bytes 0 to 4 are copied; at index 4
                // the count drops to 0 and the flag is set, so index 5 is not copied but is taken
                // as the CRC at position 5; index 6 is 128 past position 5, so parsing runs and
                // the loop ends. The CRC is then computed over dadosCRC[0..4].
                if (!bTerminaLeituraCRC) dadosCRC[i] = buffer[i];
                if (i == 0) iID = buffer[i];
                if (i == 1) iComando = buffer[i];
                if (i == 2) iNBytes = buffer[i];
                // A frame whose count byte is 0 never sets the flag, so no CRC is captured and the
                // method returns 0.
                if (iNBytes == 0 & bTerminaLeituraCRC == true & iCRCRecebido == -1)
                {
                    iCRCRecebido = buffer[i];
                    iCRCPosicao = i;
                    bTerminaLeituraCRC = false;
                }

                if (i >= 3 & iNBytes > 0)
                {
                    // The first data byte, at index 3, is the equipment type used by the branches
                    // below; it is only read when the count is above 0.
                    if (i == 3) iEquipamento = buffer[i];
                    iNBytes--;
                    if (iNBytes == 0) bTerminaLeituraCRC = true;
                }

                // A 128 seen after the CRC byte is treated as the stop byte and ends parsing. Any
                // 128 among the data or as the CRC itself is not.
                if (buffer[i] == 128 & iNBytes == 0 & iCRCRecebido != -1 & i > iCRCPosicao)
                {
                    if ((iComando == 0) || (iComando == 9) || (iComando == 10))
                    {
                        // Recebeu informações do ESP em formato Binário da EEPROM
                        if ((buffer.Length == 14) || (buffer.Length == 25))
                        {
                            // The serial number is 24-bit, most significant byte first: bytes 0, 1
                            // and 44 give 300.
                            string sTemp = Convert.ToString(Convert.ToInt16(buffer[4]), 2).PadLeft(8, '0');
                            sTemp += Convert.ToString(Convert.ToInt16(buffer[5]), 2).PadLeft(8, '0');
                            sTemp += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                            iNumeroSerie = Convert.ToInt32(sTemp, 2);
                            // Bytes 7, 8 and 9 are joined with slashes and parsed as day/month/year
                            // (pt-BR), whatever the machine's regional settings. A combination
                            // that is not a valid date throws.
                            dCalibragem = Convert.ToDateTime(buffer[7].ToString() + "/" + buffer[8].ToString() + "/" + buffer[9].ToString(), CultureInfo.GetCultureInfo("pt-BR"));
                            // Recebeu Versão do Firmware como comando 0 (ESP2) ou 9|10 (ESP3)
                            if (buffer.Length == 14)
                            {
                                // Built as decimal text, so bytes 1 and 2 give "1.2". With command
                                // 10 and 14 bytes no version is set.
                                if (iComando == 0) sVersaoFirmware = buffer[10] + "." + buffer[11];
                                if (iComando == 9) sVersaoFirmware = buffer[10] + "." + buffer[11];
                            }
                            // Caso do E600
                            if (buffer.Length == 25 & (iEquipamento == 41 || iEquipamento == 42 || iEquipamento == 51 || iEquipamento == 91 || iEquipamento == 92))
                            {
                                // For these types with 25 bytes and command 0 the version moves to
                                // bytes 12 and 13; command 9 still reads 10 and 11.
                                if (iComando == 0) sVersaoFirmware = buffer[12] + "." + buffer[13];
                                if (iComando == 9) sVersaoFirmware = buffer[10] + "." + buffer[11];
                                // Byte 14 is read as the transmission mode for every type in this
                                // branch.
                                iModoTransmissao = Convert.ToInt16(buffer[14]);
                                if (iEquipamento == 91 || iEquipamento == 92)
                                {
                                    // Only types 91 and 92 supply hardware levels in bytes 15 to
                                    // 17 and the analog-output count in byte 18; the others keep
                                    // earlier values.
                                    iNivelHardware1 = buffer[15];
                                    iNivelHardware2 = buffer[16];
                                    iNivelHardware3 = buffer[17];
                                    iQtdadeSaidaAnalogica = buffer[18];
                                }

                                iWhatMNO = 25;
                            }
                        }

                        // Versão 3.0 | Melhoria para guardar Opções no Dispositivo
                        if (buffer.Length == 31)
                        {
                            // The 31-byte layout uses the same serial number and date positions as
                            // the 14 and 25-byte ones, but the mode, hardware version and firmware
                            // version follow from byte 10 on.
                            string sTemp = Convert.ToString(Convert.ToInt16(buffer[4]), 2).PadLeft(8, '0');
                            sTemp += Convert.ToString(Convert.ToInt16(buffer[5]), 2).PadLeft(8, '0');
                            sTemp += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                            iNumeroSerie = Convert.ToInt32(sTemp, 2);
                            dCalibragem = Convert.ToDateTime(buffer[7].ToString() + "/" + buffer[8].ToString() + "/" + buffer[9].ToString(), CultureInfo.GetCultureInfo("pt-BR"));

                            dFabricacao = Convert.ToDateTime(buffer[7].ToString() + "/" + buffer[8].ToString() + "/" + buffer[9].ToString(), CultureInfo.GetCultureInfo("pt-BR"));
                            iModoTransmissao = Convert.ToInt16(buffer[10]);
                            // Formatted in hexadecimal, so bytes 1 and 16 give "1.10", unlike the
                            // decimal text of the 14 and 25-byte layouts, where 16 gives "16".
                            sVersaoHardware = buffer[11].ToString("X") + "." + buffer[12].ToString("X");
                            sVersaoFirmware = buffer[13].ToString("X") + "." + buffer[14].ToString("X");

                            if (iEquipamento == 12 || iEquipamento == 14 || iEquipamento == 15 || iEquipamento == 43 ||
                                iEquipamento == 51 || iEquipamento == 72 || iEquipamento == 93 || iEquipamento == 100 ||
                                iEquipamento == 110 || iEquipamento == 120 || iEquipamento == 131)
                            {
                                // Only the listed types supply option bytes 15 to 28; for any
                                // other type iArrayOpcoes keeps the values of an earlier frame.
                                iArrayOpcoes[0] = Convert.ToInt16(buffer[15]);
                                iArrayOpcoes[1] = Convert.ToInt16(buffer[16]);
                                iArrayOpcoes[2] = Convert.ToInt16(buffer[17]);
                                iArrayOpcoes[3] = Convert.ToInt16(buffer[18]);
                                iArrayOpcoes[4] = Convert.ToInt16(buffer[19]);
                                iArrayOpcoes[5] = Convert.ToInt16(buffer[20]);
                                iArrayOpcoes[6] = Convert.ToInt16(buffer[21]);
                                iArrayOpcoes[7] = Convert.ToInt16(buffer[22]);
                                iArrayOpcoes[8] = Convert.ToInt16(buffer[23]);
                                iArrayOpcoes[9] = Convert.ToInt16(buffer[24]);
                                iArrayOpcoes[10] = Convert.ToInt16(buffer[25]);
                                iArrayOpcoes[11] = Convert.ToInt16(buffer[26]);
                                iArrayOpcoes[12] = Convert.ToInt16(buffer[27]);
                                iArrayOpcoes[13] = Convert.ToInt16(buffer[28]);
                            }

                            iWhatMNO = 31;
                        }
                    }

                    if (iComando == 102)
                    {
                        // Command 102 reads the serial number as above, takes the date into
                        // dFabricacao instead of dCalibragem and gives the firmware version as
                        // decimal text from bytes 10 and 11.
                        string sTemp = Convert.ToString(Convert.ToInt16(buffer[4]), 2).PadLeft(8, '0');
                        sTemp += Convert.ToString(Convert.ToInt16(buffer[5]), 2).PadLeft(8, '0');
                        sTemp += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                        iNumeroSerie = Convert.ToInt32(sTemp, 2);
                        dFabricacao = Convert.ToDateTime(buffer[7].ToString() + "/" + buffer[8].ToString() + "/" + buffer[9].ToString(), CultureInfo.GetCultureInfo("pt-BR"));
                        sVersaoFirmware = buffer[10] + "." + buffer[11];
                        // For type 100 every value is a 16-bit pair, most significant byte first:
                        // 1 at index 12 and 44 at index 13 give 300. Six levels of five values use
                        // bytes 12 to 71, then a pair at 72 and 73 and single bytes at 74 and 75.
                        if (iEquipamento == 100)
                        {
                            // 00 mA
                            iSaidaCorrente00mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente00mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente00mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente00mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[18]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[19]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente00mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[20]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[21]), 2).PadLeft(8, '0'), 2);

                            // 01 mA
                            iSaidaCorrente01mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[22]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[23]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente01mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[24]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[25]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente01mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[26]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[27]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente01mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[28]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[29]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente01mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[30]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[31]), 2).PadLeft(8, '0'), 2);

                            // 04 mA
                            iSaidaCorrente04mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[32]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[33]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente04mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[34]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[35]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente04mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[36]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[37]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente04mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[38]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[39]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente04mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[40]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[41]), 2).PadLeft(8, '0'), 2);

                            // 05 mA
                            iSaidaCorrente05mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[42]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[43]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente05mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[44]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[45]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente05mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[46]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[47]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente05mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[48]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[49]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente05mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[50]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[51]), 2).PadLeft(8, '0'), 2);

                            // 10 mA
                            iSaidaCorrente10mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[52]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[53]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente10mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[54]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[55]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente10mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[56]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[57]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente10mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[58]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[59]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente10mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[60]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[61]), 2).PadLeft(8, '0'), 2);

                            // 20 mA
                            iSaidaCorrente20mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[62]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[63]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente20mA[1] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[64]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[65]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente20mA[2] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[66]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[67]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente20mA[3] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[68]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[69]), 2).PadLeft(8, '0'), 2);
                            iSaidaCorrente20mA[4] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[70]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[71]), 2).PadLeft(8, '0'), 2);

                            // Leituras restantes
                            iDesvioResistencia = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[72]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[73]), 2).PadLeft(8, '0'), 2);
                            // Each of these is a single byte, so it ranges from 0 to 255.
                            iCorrenteCalibracao = Convert.ToInt32(buffer[74]);
                            iTensaoCalibracao = Convert.ToInt32(buffer[75]);
                        }
                        // For type 110 each pair is read with the higher-index byte first, so
                        // 0x2C at index 12 and 0x01 at index 13 give 300. Only index 0 of each
                        // array is filled.
                        if (iEquipamento == 110)
                        {
                            // 00 mA
                            iSaidaCorrente00mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0'), 2);

                            // 01 mA
                            iSaidaCorrente01mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0'), 2);

                            // 04 mA
                            iSaidaCorrente04mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0'), 2);

                            // 05 mA
                            iSaidaCorrente05mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[19]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[18]), 2).PadLeft(8, '0'), 2);

                            // 10 mA
                            iSaidaCorrente10mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[21]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[20]), 2).PadLeft(8, '0'), 2);

                            // 20 mA
                            iSaidaCorrente20mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[23]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[22]), 2).PadLeft(8, '0'), 2);

                            // Leituras restantes
                            iDesvioResistencia = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[25]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[24]), 2).PadLeft(8, '0'), 2);
                        }

                        // Type 120 reads its pairs most significant byte first, as type 100 does,
                        // but fills only slot 0 of each array and takes the two single bytes from
                        // 26 and 27.
                        if (iEquipamento == 120)
                        {
                            // 00 mA
                            iSaidaCorrente00mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0'), 2);

                            // 01 mA
                            iSaidaCorrente01mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0'), 2);

                            // 04 mA 
                            iSaidaCorrente04mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0'), 2);

                            // 05 mA
                            iSaidaCorrente05mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[18]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[19]), 2).PadLeft(8, '0'), 2);

                            // 10 mA
                            iSaidaCorrente10mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[20]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[21]), 2).PadLeft(8, '0'), 2);

                            // 20 mA
                            iSaidaCorrente20mA[0] = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[22]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[23]), 2).PadLeft(8, '0'), 2);

                            // Leituras restantes
                            iDesvioResistencia = Convert.ToInt32(Convert.ToString(Convert.ToInt16(buffer[24]), 2).PadLeft(8, '0') + Convert.ToString(Convert.ToInt16(buffer[25]), 2).PadLeft(8, '0'), 2);
                            iCorrenteCalibracao = Convert.ToInt32(buffer[26]);
                            iTensaoCalibracao = Convert.ToInt32(buffer[27]);
                        }


                    }

                    // Command 104 gives the firmware version from bytes 4 and 5 and then binary
                    // strings in sBufferIn; the number of strings depends on the equipment type.
                    if (iComando == 104)
                    {
                        // Tagueamento Maxxer 300 
                        if (iEquipamento == 51)
                        {
                            sVersaoFirmware = buffer[4] + "." + buffer[5];
                            string sEntrada = "";
                            // Each entry joins the byte at the higher index first: 1 at index 6
                            // and 0 at index 7 give "0000000000000001".
                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[7]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                            sBufferIn[0] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[9]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[8]), 2).PadLeft(8, '0');
                            sBufferIn[1] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[11]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[10]), 2).PadLeft(8, '0');
                            sBufferIn[2] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0');
                            sBufferIn[3] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0');
                            sBufferIn[4] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0');
                            sBufferIn[5] = sEntrada;
                        }

                        // Tagueamento Maxxer 500 
                        if (iEquipamento == 100)
                        {
                            // Only this type clears sBufferIn first; for types 51 and 120, slots
                            // past those written keep strings from an earlier frame.
                            System.Array.Clear(sBufferIn, 0, sBufferIn.Length);
                            sVersaoFirmware = buffer[4] + "." + buffer[5];
                            string sEntrada = "";
                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[7]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                            sBufferIn[0] = sEntrada;

                            // Slots 1 to 3 for type 100 are 32-bit strings from four bytes each (8
                            // to 11, 12 to 15, 16 to 19), highest index first; the remaining slots
                            // are 16-bit.
                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[11]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[10]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[9]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[8]), 2).PadLeft(8, '0');
                            sBufferIn[1] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0');
                            sBufferIn[2] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[19]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[18]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0');
                            sBufferIn[3] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[21]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[20]), 2).PadLeft(8, '0');
                            sBufferIn[4] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[23]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[22]), 2).PadLeft(8, '0');
                            sBufferIn[5] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[25]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[24]), 2).PadLeft(8, '0');
                            sBufferIn[6] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[27]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[26]), 2).PadLeft(8, '0');
                            sBufferIn[7] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[29]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[28]), 2).PadLeft(8, '0');
                            sBufferIn[8] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[31]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[30]), 2).PadLeft(8, '0');
                            sBufferIn[9] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[33]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[32]), 2).PadLeft(8, '0');
                            sBufferIn[10] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[35]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[34]), 2).PadLeft(8, '0');
                            sBufferIn[11] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[37]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[36]), 2).PadLeft(8, '0');
                            sBufferIn[12] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[39]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[38]), 2).PadLeft(8, '0');
                            sBufferIn[13] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[41]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[40]), 2).PadLeft(8, '0');
                            sBufferIn[14] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[43]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[42]), 2).PadLeft(8, '0');
                            sBufferIn[15] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[45]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[44]), 2).PadLeft(8, '0');
                            sBufferIn[16] = sEntrada;
                        }

                        if (iEquipamento == 110)
                        {


                        }

                        if (iEquipamento == 120)
                        {
                            sVersaoFirmware = buffer[4] + "." + buffer[5];
                            string sEntrada = "";
                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[7]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[6]), 2).PadLeft(8, '0');
                            sBufferIn[0] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[9]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[8]), 2).PadLeft(8, '0');
                            sBufferIn[1] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[11]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[10]), 2).PadLeft(8, '0');
                            sBufferIn[2] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[13]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[12]), 2).PadLeft(8, '0');
                            sBufferIn[3] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[15]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[14]), 2).PadLeft(8, '0');
                            sBufferIn[4] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[17]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[16]), 2).PadLeft(8, '0');
                            sBufferIn[5] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[19]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[18]), 2).PadLeft(8, '0');
                            sBufferIn[6] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[21]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[20]), 2).PadLeft(8, '0');
                            sBufferIn[7] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[23]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[22]), 2).PadLeft(8, '0');
                            sBufferIn[8] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[25]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[24]), 2).PadLeft(8, '0');
                            sBufferIn[9] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[27]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[26]), 2).PadLeft(8, '0');
                            sBufferIn[10] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[29]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[28]), 2).PadLeft(8, '0');
                            sBufferIn[11] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[31]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[30]), 2).PadLeft(8, '0');
                            sBufferIn[12] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[33]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[32]), 2).PadLeft(8, '0');
                            sBufferIn[13] = sEntrada;

                            sEntrada = Convert.ToString(Convert.ToInt16(buffer[35]), 2).PadLeft(8, '0');
                            sEntrada += Convert.ToString(Convert.ToInt16(buffer[34]), 2).PadLeft(8, '0');
                            sBufferIn[14] = sEntrada;
                        }
                    }
                    // Quebra o loop que verifica na matriz o ID do Módulo 
                    // Isso quebra o loop para pegar o último Byte 128 e fazer o Cálculo do CRC!
                    break;
                }
            }
            // With no CRC byte found the result stays 0 and no CRC is computed.
            if (iCRCRecebido != -1)
            {
                // The CRC covers positions 0 up to the one just before the CRC byte, i.e. the ID,
                // command, count and data bytes.
                iCRCCalculado = CalcCRC(dadosCRC, iCRCPosicao);
                if (iCRCCalculado == iCRCRecebido)
                    iRetorno = 1;
            }
            return iRetorno;
        }
        /// <CRC>
        /// Calcula o CRC que é passado no último Byte de cada Pacote
        /// </summary>
        public int CalcCRC(int[] iDados, int iQuantidade)
        {

            // Bitwise CRC-8 fed least significant bit first, starting at 0 and using 0x8C when the
            // shifted-out bit differs from the input bit. Worked case: for the single byte 1 the
            // register passes 0x8C, 0x46, 0x23, 0x9D, 0xC2, 0x61, 0xBC and ends at 0x5E (94). An
            // empty range returns 0.
            int Temp = 0;
            int sr1 = 0;
            // Only the first iQuantidade entries are used, and only bits 0 to 7 of each, so the
            // caller chooses where the checked range ends.
            for (int iBytes = 0; iBytes < iQuantidade; iBytes++)
            {
                // shift through the 8 bits in each byte
                for (int iBits = 0; iBits < 8; iBits++)
                {
                    sr1 = (iDados[iBytes] >> iBits) & 1;
                    sr1 = (sr1 ^ Temp) & 1;
                    Temp >>= 1;
                    if (sr1 == 1)
                        Temp ^= 0x8c;
                }
            }
            if (Temp < 0 || Temp > 255)
            {
                sStatus = "Erro de CRC!";
            }
            return Temp;
        }

        /// <summary>
        /// Writes a packet with the given command into byteTX at indexes 0 to n + 4, for n strings.
        /// Slots after the stop byte are zeroed only when iTypeHard is 1 or 41.
        /// </summary>
        private void TXinDecimalGlobal(List<string> lListDados, int iComando, int iTypeHard)
        {
            int iTotalDados = lListDados.Count;
            if (iTypeHard == 1) System.Array.Clear(byteTX, 0, byteTX.Length);
            if (iTypeHard == 41) System.Array.Clear(byteTX, 0, byteTX.Length); // aqui se transmitir ZERO, ele não reconhece o Modulo
            byteTX[0] = 200;
            byteTX[1] = iComando;
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                // Each string must be binary text of value 0 to 255, or Convert throws.
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            // The CRC is computed on byteTX itself, before the stop byte is written, and covers
            // the n + 3 bytes before it.
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        /// <summary>
        /// Builds a command-1 packet after clearing byteTX and copies each data value into dadosCRC
        /// at the same index.
        /// </summary>
        private void TXinDecimal(List<string> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = 1;
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        /// <summary>
        /// Same as the string overload, but the values are already numbers; each must be 0 to 255
        /// or Convert.ToByte throws.
        /// </summary>
        private void TXinDecimal(List<int> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = 1;
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(lListDados[i]);
                dadosCRC[i + iInicio] = lListDados[i];
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }
        /// <summary>
        /// Same layout as TXinDecimal, written into the 47-slot byteTX_EP4, so at most 42 values
        /// fit.
        /// </summary>
        private void TXinDecimal_EP4(List<string> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX_EP4, 0, byteTX_EP4.Length);
            byteTX_EP4[0] = 200;
            byteTX_EP4[1] = 1;
            byteTX_EP4[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX_EP4[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX_EP4[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX_EP4, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX_EP4[iPosicaoCRC] = 128;
        }
        /// <summary>
        /// Same layout as TXinDecimal, written into byteTX_EP3; at most 42 values fit.
        /// </summary>
        private void TXinDecimal_EP3(List<string> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX_EP3, 0, byteTX_EP3.Length);
            byteTX_EP3[0] = 200;
            byteTX_EP3[1] = 1;
            byteTX_EP3[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX_EP3[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX_EP3[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX_EP3, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX_EP3[iPosicaoCRC] = 128;
        }

        /// <summary>
        /// Reads arquivo.txt like EnviaConfiguracoes, but the packet carries command 11; all 250
        /// slots of byteTX are sent.
        /// </summary>
        public void EnviaConfiguracoesCalendarioRelogio(SerialPort sp, int iTimeOut)
        {
            List<string> lListDados = new List<string>();
            string sCaminho = Application.StartupPath + @"\arquivo.txt";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(sCaminho))
                {
                    String sLinha;
                    while ((sLinha = sr.ReadLine()) != null)
                    {
                        lListDados.Add(sLinha);
                    }
                }
            }
            catch (Exception erro)
            {
                sStatus = "Não pode ler o arquivo. Pode estar corrompido! \n\nMensagem de erro: \n" + erro.ToString();
                return;
            }
            TXinDecimalCalendarioRelogio(lListDados);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }

        /// <summary>
        /// Takes the first 8 characters of the "BinaryValue" column of each row as one data byte
        /// and sends a command-11 packet, all 250 slots of byteTX.
        /// </summary>
        public void EnviaConfiguracoesCalendarioRelogio(SerialPort sp, DataTable dt)
        {
            List<string> lListDados = new List<string>();
            try
            {
                // Each value must have at least 8 characters or Substring throws; the catch below
                // records that error.
                for (int i = 0; i < dt.Rows.Count; i++) lListDados.Add(dt.Rows[i]["BinaryValue"].ToString().Substring(0, 8));

            }
            catch (Exception erro)
            {
                // After an error, sending goes on with the rows read so far; a missing column
                // fails on the first row, giving a packet with count 0.
                sStatus = erro.ToString();
            }
            TXinDecimalCalendarioRelogio(lListDados);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }

        /// <summary>
        /// Same as the DataTable overload, but the command byte is chosen from iEquipamento by
        /// TXinDecimalCalendarioRelogio.
        /// </summary>
        public void EnviaConfiguracoesCalendarioRelogio(SerialPort sp, DataTable dt, int iEquipamento)
        {
            List<string> lListDados = new List<string>();
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++) lListDados.Add(dt.Rows[i]["BinaryValue"].ToString().Substring(0, 8));

            }
            catch (Exception erro)
            {
                sStatus = erro.ToString();
            }
            TXinDecimalCalendarioRelogio(lListDados, iEquipamento);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }
        /// <summary>
        /// The sVersaoFirmware parameter hides the field of the same name; the field is neither
        /// read nor changed here.
        /// </summary>
        public void EnviaConfiguracoesCalendarioRelogio(SerialPort sp, DataTable dt, int iEquipamento, string sVersaoFirmware)
        {
            List<string> lListDados = new List<string>();
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++) lListDados.Add(dt.Rows[i]["BinaryValue"].ToString().Substring(0, 8));

            }
            catch (Exception erro)
            {
                sStatus = erro.ToString();
            }
            // The command byte depends on both the equipment type and the version text passed in.
            TXinDecimalCalendarioRelogio(lListDados, iEquipamento, sVersaoFirmware);
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < byteTX.Length; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }




        /// <summary>
        /// Builds a packet with command 11 in byteTX, copying the data into dadosCRC as well.
        /// </summary>
        private void TXinDecimalCalendarioRelogio(List<string> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = 11;
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        private void TXinDecimalCalendarioRelogio(List<string> lListDados, int iEquipamento)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            // Type 100 gets command 99 and types 11, 12 and 14 get 11; any other type keeps the 0
            // left by Array.Clear.
            if (iEquipamento == 100) byteTX[1] = 99;
            if (iEquipamento == 11 || iEquipamento == 12 || iEquipamento == 14)
            {
                // Da versão 1.2 do Firmware do M300 para frente, este método passa a ser escrita no modo 1 somente
                byteTX[1] = 11;
            }

            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        private void TXinDecimalCalendarioRelogio(List<string> lListDados, int iEquipamento, string sVersaoFirmware)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            // Version text must match exactly, so "1.10" or "1.2 " fall through; a version outside
            // the four listed leaves command 0.
            if (sVersaoFirmware == "1.1" || sVersaoFirmware == "1.2")
            {
                if (iEquipamento == 100) byteTX[1] = 99;
                if (iEquipamento == 11 || iEquipamento == 12 || iEquipamento == 14) byteTX[1] = 11;
            }

            // From "1.3" or "2.0" all five listed types, type 15 included, get command 99.
            if (sVersaoFirmware == "1.3" || sVersaoFirmware == "2.0")
            {
                if (iEquipamento == 11 || iEquipamento == 12 || iEquipamento == 14 || iEquipamento == 15 || iEquipamento == 100) byteTX[1] = 99;
            }
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        private void TXinDecimal_NumeroSerie(List<string> lListDados)
        {
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX_SN, 0, byteTX_SN.Length);
            byteTX_SN[0] = 200;
            // Command 10 in the 14-slot buffer; at most 9 data bytes fit.
            byteTX_SN[1] = 10;
            byteTX_SN[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                byteTX_SN[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX_SN[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX_SN, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX_SN[iPosicaoCRC] = 128;
        }





        /// <BinarioToDecimal>
        /// Conversão do Binário para Decimal obtidos através de uma lista.
        /// </summary> 
        public void BinarioToDecimal(List<string> lListDados, int iCMD, int iTypeData)
        {
            // Public builder that fills byteTX with the given command, without sending. iTypeData
            // 1 reads each string as binary text and 2 as decimal text; any other value leaves
            // every data slot 0 while the count byte still counts them.
            int iTotalDados = lListDados.Count;
            System.Array.Clear(byteTX, 0, byteTX.Length);
            byteTX[0] = 200;
            byteTX[1] = iCMD;
            byteTX[2] = iTotalDados;
            int iInicio = 3;
            for (int i = 0; i < lListDados.Count; i++)
            {
                if (iTypeData == 1)
                {
                    byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i], 2));
                    dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i], 2);
                }
                // Decimal text such as "44" is parsed with the current culture and must lie
                // between 0 and 255.
                if (iTypeData == 2)
                {
                    byteTX[i + iInicio] = Convert.ToByte(Convert.ToInt32(lListDados[i]));
                    dadosCRC[i + iInicio] = Convert.ToInt32(lListDados[i]);
                }
            }
            int iPosicaoCRC = lListDados.Count + iInicio;
            byteTX[iPosicaoCRC] = Convert.ToByte(CalcCRC(byteTX, iPosicaoCRC));
            iPosicaoCRC += 1;
            byteTX[iPosicaoCRC] = 128;
        }

        /// <RealocaçãoTags>
        /// Método para enviar as configurações obtidas na DataTable colocando as Tags Realocadas. O Comando para realocação é igual ao comando 2
        /// usado para setar o número de antenas e a duração máxima, apenas o número de bytes enviados no pacote é de 128 bytes (full memory)! 
        /// Importante destacar que o *idproduto* tem que ser *7 (EP3)* ou *8(EP4)*!
        /// </summary> 
        public void EnviaRealocacao(SerialPort sp, int iTimeOut, DataTable dt)
        {
            // Sends column 2 of every DataTable row as a decimal data byte in a command-3 packet,
            // writing only the n + 5 packet bytes.
            List<string> lListDados = new List<string>();
            int iCMD = 3;
            int iTypeData = 2;
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Column 2 must hold integer text of 0 to 255; BinarioToDecimal throws
                    // otherwise.
                    lListDados.Add(dr[2].ToString()); // Posição 2 - Tabela *dtMem*   
                }
            }
            catch (Exception erro)
            {
                // After an error, sending goes on with the rows collected so far.
                sStatus = "Não pode ler a tabela na memória com os Endereços Realocados! \n\nMensagem de erro: \n" + erro.ToString();
            }
            BinarioToDecimal(lListDados, iCMD, iTypeData);
            // n data bytes plus 200, command, count, CRC and stop byte; with 128 rows that is 133
            // bytes.
            int iSend = lListDados.Count + 5;
            if (!sp.IsOpen) sp.Open();
            for (int x = 0; x < iSend; x++)
            {
                bNumber[0] = Convert.ToByte(byteTX[x]);
                sp.Write(bNumber, 0, 1);
            }
        }
        /// <Nova versão>
        /// Método para Salvar (armazenar) os dados obtidos em listas com tamanho de 8 Bits.
        /// </summary> 
        public void Save8Bits(string s16Bits, int iNumberBytes)
        {
            // Splits binary text into 8-character bytes and appends them to listDadosBinario,
            // least significant byte first. With 2 bytes, "0000000100101100" adds "00101100" and
            // then "00000001". Text of 16 or more characters uses only its first 16. With 1 byte
            // the text is added unchanged; other counts add nothing.
            string sMorSignificative = string.Empty;
            string sLesSignificative = string.Empty;
            // Caso de 2 Bytes
            if (iNumberBytes == 2)
            {
                // Shorter text is taken as the low byte as it stands, with "00000000" added as the
                // high byte.
                if (s16Bits.Length >= 16)
                {
                    sMorSignificative = s16Bits.Substring(0, 8);
                    sLesSignificative = s16Bits.Substring(8, 8);
                }
                else
                {
                    sMorSignificative = "00000000";
                    sLesSignificative = s16Bits;
                }
                listDadosBinario.Add(sLesSignificative);
                listDadosBinario.Add(sMorSignificative);


            }
            // Caso de 1 Byte
            if (iNumberBytes == 1) { sLesSignificative = s16Bits; listDadosBinario.Add(sLesSignificative); }
        }
        /// <MorAndLess>
        /// Realiza a divisão do Dado passado - Vindo do SW2.
        /// </summary> 
        public KeyValuePair<string, string> MoreAndLessSignificant(string s16Bits)
        {
            // Returns the high byte as Key and the low byte as Value: "0000000100101100" gives
            // "00000001" and "00101100". Text of 8 characters or fewer is returned as the low
            // byte, paired with "00000000".
            string sMorSignificative = string.Empty;
            string sLesSignificative = string.Empty;
            if (s16Bits.Length > 8)
            {
                sMorSignificative = s16Bits.Substring(0, 8);
                sLesSignificative = s16Bits.Substring(8, 8);
            }
            else
            {
                sMorSignificative = "00000000";
                sLesSignificative = s16Bits;
            }
            return new KeyValuePair<string, string>(sMorSignificative, sLesSignificative);
        }

        /// <summary>
        /// Realiza a conversão de Decimal para Binário e retorna em uma string de 8 dígitos de comprimento fixo.
        /// </summary> 
        /// 
        public string TheByte(string sStr, int iDecimalPlaces)
        {
            // Every call records its input before parsing, so tbVetor also keeps strings whose
            // parsing then throws.
            tbVetor.Add(++iCount, sStr);
            // Parsed with the current culture, so the decimal separator must be the one that
            // culture uses.
            double dTemp = double.Parse(sStr);
            int iValorBin = 0;
            // The value is scaled by 10 to the power iDecimalPlaces and rounded, with halves going
            // to the even number; "12.5" with 1 place gives 125 and "0.125" with 2 places gives
            // 12. Places other than 0 to 3 and 9 leave 0.
            if (iDecimalPlaces == 0) iValorBin = Convert.ToInt32(dTemp * 1);
            if (iDecimalPlaces == 1) iValorBin = Convert.ToInt32(dTemp * 10);
            if (iDecimalPlaces == 2) iValorBin = Convert.ToInt32(dTemp * 100);
            if (iDecimalPlaces == 3) iValorBin = Convert.ToInt32(dTemp * 1000);

            if (iDecimalPlaces == 9) iValorBin = Convert.ToInt32(dTemp); // Caso para número Inteiro

            string sReturn = string.Empty;
            // Values up to 255 return 8 digits; larger ones return 16: 125 gives "01111101" and
            // 300 gives "0000000100101100".
            if (iValorBin > 255)
            {
                sReturn = Convert.ToString(iValorBin, 2).PadLeft(16, '0');
                return sReturn;
            }
            sReturn = Convert.ToString(iValorBin, 2).PadLeft(8, '0');
            return sReturn;
        }
        /// <ByteOff>
        /// Realiza a conversão e reverte o dado do *TheByte* em Decimal.
        /// </summary> 
        public decimal Reverte_CasasDecimais(string sStr, int iDecimalPlaces)
        {
            // Divides instead of multiplying, the reverse of TheByte's scaling: "125" with 1 place
            // gives 12.5. The input is decimal text, not the binary text TheByte returns, and
            // other place counts give 0.
            double dTemp = double.Parse(sStr);
            decimal dValor = 0;
            if (iDecimalPlaces == 0) dValor = Convert.ToDecimal(dTemp / 1);
            if (iDecimalPlaces == 1) dValor = Convert.ToDecimal(dTemp / 10);
            if (iDecimalPlaces == 2) dValor = Convert.ToDecimal(dTemp / 100);
            if (iDecimalPlaces == 3) dValor = Convert.ToDecimal(dTemp / 1000);

            if (iDecimalPlaces == 9) dValor = Convert.ToDecimal(dTemp); // Caso para número Inteiro

            return dValor;
        }

        #region - Manipulação de Registros -
        /// <Registros>
        /// Métodos relacionados a manipulação dos registro no Windons e que guardam valores presentes no arquivo "Config.ini"
        /// </summary> 
        public void existRegistry()
        {
            // Makes sure the program's settings key under the current user holds all ten values.
            // If the key exists, only missing values are written with defaults; if not, it is
            // created with all of them. Existing values are left as they are.
            string sCaminho = @"SOFTWARE\ELECTRON";
            List<string> listTemp = new List<string>();
            // Opened read-only, which suffices for the checks; writing needs the key from
            // CreateSubKey below.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sCaminho);
            if (oReg != null)
            {
                if (oReg.GetValue("Path") == null) listTemp.Add("Path");
                if (oReg.GetValue("SerialNumber") == null) listTemp.Add("SerialNumber");
                if (oReg.GetValue("DriveSDCard") == null) listTemp.Add("DriveSDCard");
                if (oReg.GetValue("NewRecords_LT") == null) listTemp.Add("NewRecords_LT");
                if (oReg.GetValue("NewRecords_LE") == null) listTemp.Add("NewRecords_LE");
                if (oReg.GetValue("MakeEEPROM") == null) listTemp.Add("MakeEEPROM");
                if (oReg.GetValue("TechnicPassword") == null) listTemp.Add("TechnicPassword");
                if (oReg.GetValue("LanguageNumber") == null) listTemp.Add("LanguageNumber");
                if (oReg.GetValue("TemperatureScale") == null) listTemp.Add("TemperatureScale");
                if (oReg.GetValue("SettingsTools") == null) listTemp.Add("SettingsTools");

                if (listTemp.Count > 0)
                {
                    // CreateSubKey opens the existing key for writing. The key from OpenSubKey
                    // above is read-only, and is closed first.
                    oReg.Close();
                    oReg = Registry.CurrentUser.CreateSubKey(sCaminho);
                    if (listTemp.IndexOf("Path") != -1)
                        oReg.SetValue("Path", @"C:\Fornecedor");
                    if (listTemp.IndexOf("SerialNumber") != -1)
                        oReg.SetValue("SerialNumber", 0);
                    if (listTemp.IndexOf("DriveSDCard") != -1)
                        oReg.SetValue("DriveSDCard", "");
                    if (listTemp.IndexOf("NewRecords_LT") != -1)
                        oReg.SetValue("NewRecords_LT", 1);
                    if (listTemp.IndexOf("NewRecords_LE") != -1)
                        oReg.SetValue("NewRecords_LE", 1);
                    if (listTemp.IndexOf("MakeEEPROM") != -1)
                        oReg.SetValue("MakeEEPROM", 0);
                    if (listTemp.IndexOf("TechnicPassword") != -1)
                        oReg.SetValue("TechnicPassword", "000000");
                    if (listTemp.IndexOf("LanguageNumber") != -1)
                        oReg.SetValue("LanguageNumber", 1);
                    if (listTemp.IndexOf("TemperatureScale") != -1)
                        oReg.SetValue("TemperatureScale", "0", RegistryValueKind.String);
                    if (listTemp.IndexOf("SettingsTools") != -1)
                        oReg.SetValue("SettingsTools", 0);
                }

            }
            else
            {
                // The key is absent, so it is created and all ten values are written.
                oReg = Registry.CurrentUser.CreateSubKey(sCaminho);
                oReg.SetValue("Path", @"C:\Fornecedor\MasterTempFull");
                oReg.SetValue("SerialNumber", 0);
                oReg.SetValue("DriveSDCard", "");
                oReg.SetValue("NewRecords_LT", 1);
                oReg.SetValue("NewRecords_LE", 1);
                oReg.SetValue("MakeEEPROM", 0);
                oReg.SetValue("TechnicPassword", "000000");
                oReg.SetValue("LanguageNumber", 1);
                oReg.SetValue("TemperatureScale", "0");
                oReg.SetValue("SettingsTools", 0);
            }
            oReg.Close();
        }

        public void addRegistry()
        {
            string sCaminho = @"SOFTWARE\ELECTRON";
            // Opened writable; the defaults are written only when the key does not yet exist, and
            // an existing key is just closed.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sCaminho, true);
            if (oReg == null)
            {
                oReg = Registry.CurrentUser.CreateSubKey(sCaminho);
                oReg.SetValue("Path", @"C:\Fornecedor");
                oReg.SetValue("SerialNumber", 0);
                oReg.SetValue("DriveSDCard", "");
                oReg.SetValue("NewRecords_LT", 1);
                oReg.SetValue("NewRecords_LE", 1);
                oReg.SetValue("MakeEEPROM", 0);
                oReg.SetValue("TechnicPassword", "000000");
                oReg.SetValue("LanguageNumber", 1);
                oReg.SetValue("TemperatureScale", "0");
                oReg.SetValue("SettingsTools", 0);
            }
            oReg.Close();
        }
        public string readRegistry(string sRegistry)
        {
            string sRetorno = "";
            string sCaminho = @"SOFTWARE\ELECTRON";
            // Returns "" when the key is missing or the name is not one of the ten known ones.
            // Numeric names go through Convert.ToInt32, so a missing value reads "0", while a
            // missing string value comes back as null.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sCaminho);
            if (oReg != null)
            {
                if (sRegistry == "Path") sRetorno = ((string)oReg.GetValue(sRegistry));
                if (sRegistry == "SerialNumber") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                if (sRegistry == "DriveSDCard") sRetorno = ((string)oReg.GetValue(sRegistry));
                if (sRegistry == "NewRecords_LT") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                if (sRegistry == "NewRecords_LE") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                if (sRegistry == "MakeEEPROM") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                if (sRegistry == "TechnicPassword") sRetorno = ((string)oReg.GetValue(sRegistry));
                if (sRegistry == "LanguageNumber") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                // Convert.ToInt32 accepts both the string "0" the defaults store and the number
                // saveRegistry writes, so either kind reads back as digits.
                if (sRegistry == "TemperatureScale") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                if (sRegistry == "SettingsTools") sRetorno = Convert.ToString(Convert.ToInt32(oReg.GetValue(sRegistry)));
                oReg.Close();
            }
            return sRetorno;
        }
        public void saveRegistry(string sRegistry, string sValue)
        {
            string sCaminho = @"SOFTWARE\ELECTRON";
            // Writes only to an existing key; if it is missing nothing is stored and no error is
            // raised.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sCaminho, true);
            if (oReg != null)
            {
                if (sRegistry == "DriveSDCard") oReg.SetValue("DriveSDCard", sValue);
                if (sRegistry == "Path") oReg.SetValue("Path", sValue);
                // Numeric names need integer text, or Convert.ToInt32 throws; TemperatureScale is
                // stored as a number here, though the defaults store it as a string.
                if (sRegistry == "SerialNumber") oReg.SetValue("SerialNumber", Convert.ToInt32(sValue));
                if (sRegistry == "NewRecords_LT") oReg.SetValue("NewRecords_LT", Convert.ToInt32(sValue));
                if (sRegistry == "NewRecords_LE") oReg.SetValue("NewRecords_LE", Convert.ToInt32(sValue));
                if (sRegistry == "MakeEEPROM") oReg.SetValue("MakeEEPROM", Convert.ToInt32(sValue));
                if (sRegistry == "TechnicPassword") oReg.SetValue("TechnicPassword", sValue);
                if (sRegistry == "LanguageNumber") oReg.SetValue("LanguageNumber", Convert.ToInt32(sValue));
                if (sRegistry == "TemperatureScale") oReg.SetValue("TemperatureScale", Convert.ToInt32(sValue));
                if (sRegistry == "SettingsTools") oReg.SetValue("SettingsTools", Convert.ToInt32(sValue));
                oReg.Close();
            }
        }

        public void saveRegistryFilesView(string sRegistry, string sValue)
        {
            // Writes only the "Hidden" value of the current user's Explorer advanced-settings key,
            // and only if that key exists; any other name changes nothing.
            string sCaminho = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey(sCaminho, true);
            if (oReg != null)
            {
                // sValue must be integer text in the Int16 range; it is turned into an 8-digit hex
                // string and stored as a DWORD.
                if (sRegistry == "Hidden") oReg.SetValue("Hidden", Convert.ToInt16(sValue).ToString("X2").PadLeft(8, '0'), RegistryValueKind.DWord); // Decimal | DWord
                oReg.Close();
            }
        }
        #endregion

        /// <summary>
        /// Converte o valor para inteiro sem vírgula conforme o número de casas decimais.
        /// </summary> 
        public int TheValueWithoutComma(string sStr, int iDecimalPlaces)
        {
            // Same scaling and rounding as TheByte but returns the integer: "12.5" with 1 place
            // gives 125, "0.125" with 2 places gives 12. Unknown place counts give 0, and results
            // beyond the Int32 range throw.
            double dTemp = double.Parse(sStr);
            int iValorSemVirgula = 0;
            if (iDecimalPlaces == 0) iValorSemVirgula = Convert.ToInt32(dTemp * 1);
            if (iDecimalPlaces == 1) iValorSemVirgula = Convert.ToInt32(dTemp * 10);
            if (iDecimalPlaces == 2) iValorSemVirgula = Convert.ToInt32(dTemp * 100);
            if (iDecimalPlaces == 3) iValorSemVirgula = Convert.ToInt32(dTemp * 1000);

            if (iDecimalPlaces == 9) iValorSemVirgula = Convert.ToInt32(dTemp); // Caso para número Inteiro
            return iValorSemVirgula;
        }
        public decimal MakeDataConsistency_IntegerDecimal(string sValue, System.Windows.Forms.Control ctrl, int iPlus, int iNumberDigits)
        {
            // Subtracts iPlus and then scales down by 10 depending on iNumberDigits; ctrl takes no
            // part. The length counted next includes any minus sign and decimal point of the
            // difference.
            decimal DValue = Convert.ToDecimal(sValue) - iPlus;
            int iCount = DValue.ToString().Length;

            // With 3 digits the value is rounded to Int16, so anything beyond -32768 to 32767
            // throws; "1234" with iPlus 0 has length 4 and gives 1234 / 10 = 123 by integer
            // division.
            if (iNumberDigits == 3)
            {
                DValue = Convert.ToInt16(DValue);
                if (iCount > iNumberDigits) DValue = Convert.ToInt16(Convert.ToInt16(DValue) / 10);
                else if (DValue - Math.Abs(DValue) == 0) DValue = Convert.ToInt16(Convert.ToInt16(DValue) / 10);
            }
            // With 4 digits the value is divided as a decimal: "12345" gives 1234.5, and since its
            // length 5 exceeds 4 it is divided again to 123.45.
            if (iNumberDigits == 4)
            {
                DValue = DValue / 10;
                if (iCount > iNumberDigits) DValue = DValue / 10;
            }
            return DValue;
        }


        #endregion

    }





}
